/*
 * Drives the light, lighting, background and animation windows as a user would, through UserSteps
 * clicks, typed values and toggles, then reads the results back from the model by name with
 * CallReal, CallBool, CallInt, CallStr and CallVect3. Most tests start from program.NewModel, so
 * the values expected after undo (range 1e7, ambient 0.2, multiplier 1, last frame 100, 25 fps,
 * frame 0) are those of a fresh model. Each edit is a separate undo step, so each test calls Undo
 * once for every edit it expects to reverse. Private controls and the preview model are reached by
 * field name through F.
 */
using System;
using System.Linq;
using JallaLin;
using JallaLin.UI;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Xunit;

[Collection("Program")]
public class LightJobTests
{
    readonly ProgramFixture program;

    public LightJobTests(ProgramFixture program)
    {
        this.program = program;
    }

    /// <summary>
    /// Shorthand for ProgramFixture.Field: reads a private field of a window or palette by name.
    /// </summary>
    T F<T>(object owner, string name)
    {
        return ProgramFixture.Field<T>(owner, name);
    }

    [Fact]
    public void LightSourcesPaletteMakesLightsWithALongRange()
    {
        // The scene already holds one light source named Lamp at index 0, so after New and Copy
        // there are three.
        Model model = UserSteps.OpenScene(program, "@LightSource\nName=Lamp\n");
        LightSourcesPalette palette = LightSourcesPalette.Instance;
        UserSteps.ShowPalette(program, palette, 1);
        UserSteps.Click(program, palette, "new_Click");
        // The new light sits at index 1, after Lamp, and gets 1e7 as its range.
        Assert.Equal(1e7, program.Ui(() => model.CallReal("LightSource", 1, "Range")));
        UserSteps.Click(program, palette, "copy_Click");
        Assert.Equal(3, program.Ui(() => model.CallInt("LightSource", "GetCount")));
        // Delete removes one light and Undo brings it back, so the count goes 3, 2, 3.
        UserSteps.Click(program, palette, "delete_Click");
        Assert.Equal(2, program.Ui(() => model.CallInt("LightSource", "GetCount")));
        UserSteps.Undo(program);
        Assert.Equal(3, program.Ui(() => model.CallInt("LightSource", "GetCount")));
    }

    [Fact]
    public void ALightSourceIsEditedAndUndone()
    {
        Model model = program.NewModel();
        UserSteps.Show(program, LightSourcesPalette.Instance);
        UserSteps.Click(program, LightSourcesPalette.Instance, "new_Click");
        UserSteps.Click(program, LightSourcesPalette.Instance, "edit_Click");
        LightSourceWindow window = LightSourceWindow.Instance;
        UserSteps.Show(program, window);
        ProgramFixture.WaitFor(() => program.Ui(() => window.Enabled));
        // The toggle and the typed range are two separate edits, which is why two undos return
        // both to the new light's values of no falloff and range 1e7.
        program.Ui(() => F<JallaLin.UI.CheckBox>(window, "falloff").ToggleState = ToggleState.On);
        UserSteps.Type(program, F<DistanceEditBox>(window, "Rangelight"), "500");
        Assert.True(program.Ui(() => model.CallBool("LightSource", 0, "Falloff")));
        Assert.Equal(500, program.Ui(() => model.CallReal("LightSource", 0, "Range")));
        UserSteps.Undo(program);
        UserSteps.Undo(program);
        Assert.False(program.Ui(() => model.CallBool("LightSource", 0, "Falloff")));
        Assert.Equal(1e7, program.Ui(() => model.CallReal("LightSource", 0, "Range")));
        // The preview scene shows the light being edited.
        Model preview = F<Model>(window, "preview");
        // The window keeps its own preview model, which may be filled later, so the test polls
        // until that model also holds a light.
        ProgramFixture.WaitFor(() => program.Ui(() => preview.CallInt("LightSource", "GetCount")) > 0);
    }

    [Fact]
    public void WorkLightingIsTypedAndUndone()
    {
        Model model = program.NewModel();
        LightingWindow window = LightingWindow.Instance;
        UserSteps.Show(program, window);
        UserSteps.Type(program, F<FloatEditBox>(window, "workLighting_AmbientIntensity"), "0.4");
        UserSteps.Type(program, F<FloatEditBox>(window, "workLighting_Multiplier"), "2");
        // Compared to six decimal places because a value such as 0.4 passes through a float edit
        // box and is not stored exactly.
        Assert.Equal(0.4, program.Ui(() => model.CallReal("WorkLighting", "AmbientIntensity")), 6);
        Assert.Equal(2, program.Ui(() => model.CallReal("WorkLighting", "Multiplier")), 6);
        UserSteps.Undo(program);
        UserSteps.Undo(program);
        Assert.Equal(0.2, program.Ui(() => model.CallReal("WorkLighting", "AmbientIntensity")), 6);
        Assert.Equal(1, program.Ui(() => model.CallReal("WorkLighting", "Multiplier")), 6);
    }

    [Fact]
    public void RealisticLightingIsSetAndUndone()
    {
        Model model = program.NewModel();
        UserSteps.Show(program, ColorPalette.Instance);
        UserSteps.Click(program, ColorPalette.Instance, "new_Click");
        ProgramFixture.WaitFor(() => program.Ui(() => model.Colors.Count) == 1);
        LightingWindow window = LightingWindow.Instance;
        UserSteps.Show(program, window);
        program.Ui(() => F<JallaLin.UI.CheckBox>(window, "realisticLighting_Fog").ToggleState = ToggleState.On);
        // Selects the palette's first color as the fog color. The model reports it as "0", and as
        // "null" once it is undone.
        program.Ui(() => F<DropComboBox<JallaLin.Color>>(window, "realisticLighting_FogColor").SelectedElement = model.Colors[0]);
        UserSteps.Type(program, F<DistanceEditBox>(window, "realisticLighting_FogDistance"), "250");
        Assert.True(program.Ui(() => model.CallBool("RealisticLighting", "Fog")));
        Assert.Equal("0", program.Ui(() => model.CallStr("RealisticLighting", "FogColor")));
        Assert.Equal(250, program.Ui(() => model.CallReal("RealisticLighting", "FogDistance")));
        UserSteps.Undo(program);
        UserSteps.Undo(program);
        // Three undos reverse the fog toggle, the fog color and the fog distance.
        UserSteps.Undo(program);
        Assert.False(program.Ui(() => model.CallBool("RealisticLighting", "Fog")));
        Assert.Equal("null", program.Ui(() => model.CallStr("RealisticLighting", "FogColor")));
    }

    [Fact]
    public void TheBackgroundIsEditedAndUndone()
    {
        Model model = program.NewModel();
        UserSteps.Show(program, ColorPalette.Instance);
        UserSteps.Click(program, ColorPalette.Instance, "new_Click");
        ProgramFixture.WaitFor(() => program.Ui(() => model.Colors.Count) == 1);
        BackgroundWindow window = BackgroundWindow.Instance;
        UserSteps.Show(program, window);
        // Finds the style menu item whose Tag is the Picture style and passes it as the sender to
        // style_Click, as the menu does.
        RadMenuItem picture = program.Ui(() => F<RadDropDownButton>(window, "style").Items.Cast<RadMenuItem>().First(i => (Background.Styles)i.Tag == Background.Styles.Picture));
        program.Call(window, "style_Click", picture, EventArgs.Empty);
        program.Ui(() => F<DropComboBox<JallaLin.Color>>(window, "color").SelectedElement = model.Colors[0]);
        program.Ui(() => F<JallaLin.UI.CheckBox>(window, "backplane").ToggleState = ToggleState.On);
        UserSteps.Type(program, F<DistanceEditBox>(window, "depth"), "50");
        Assert.Equal("Picture", program.Ui(() => model.CallStr("Background", "Style")));
        Assert.Equal("0", program.Ui(() => model.CallStr("Background", "Color")));
        Assert.Equal(50, program.Ui(() => model.CallReal("Background", "BackPlaneDepth")));
        // Four undos reverse the style, the color, the backplane toggle and the depth.
        for (int i = 0; i < 4; i++)
            UserSteps.Undo(program);
        Assert.Equal("PlainColor", program.Ui(() => model.CallStr("Background", "Style")));
        Assert.Equal("null", program.Ui(() => model.CallStr("Background", "Color")));
        Assert.False(program.Ui(() => model.CallBool("Background", "BackPlane")));
    }

    [Fact]
    public void SunLightsAreAddedEditedCopiedDeletedAndUndone()
    {
        Model model = program.NewModel();
        RealisticLightsWindow window = RealisticLightsWindow.Instance;
        UserSteps.Show(program, window);
        UserSteps.Click(program, window, "new_Click");
        // The new light is selected in the list and its fields are enabled.
        ProgramFixture.WaitFor(() => program.Ui(() => F<PaletteListBox>(window, "list").SelectedIndex == 0 && F<RadPageView>(window, "RealisticLightsWindowPage").Enabled));
        UserSteps.Type(program, F<FloatEditBox>(window, "intensity"), "0.5");
        UserSteps.Type(program, F<FloatEditBox>(window, "x"), "3");
        program.Ui(() => F<JallaLin.UI.CheckBox>(window, "castShadows").ToggleState = ToggleState.On);
        Assert.Equal(0.5, program.Ui(() => model.CallReal("RealisticLight", 0, "Intensity")), 6);
        // The x field is the X component of the light's SunDirection.
        Assert.Equal(3, program.Ui(() => model.CallVect3("RealisticLight", 0, "SunDirection").X));
        Assert.True(program.Ui(() => model.CallBool("RealisticLight", 0, "CastShadows")));
        // A single undo reverses only the last edit, the shadow toggle. Intensity 0.5 stays, as
        // the copy checked next shows.
        UserSteps.Undo(program);
        Assert.False(program.Ui(() => model.CallBool("RealisticLight", 0, "CastShadows")));
        UserSteps.Click(program, window, "copy_Click");
        Assert.Equal(0.5, program.Ui(() => model.CallReal("RealisticLight", 1, "Intensity")), 6);
        UserSteps.Click(program, window, "delete_Click");
        Assert.Equal(1, program.Ui(() => model.CallInt("RealisticLight", "GetCount")));
        UserSteps.Undo(program);
        Assert.Equal(2, program.Ui(() => model.CallInt("RealisticLight", "GetCount")));
        // A New after a sun light was listed still makes a new model.
        Assert.NotSame(model, program.NewModel());
    }

    [Fact]
    public void WorkLightsAreAddedEditedCopiedDeletedAndUndone()
    {
        Model model = program.NewModel();
        WorkLightsWindow window = WorkLightsWindow.Instance;
        UserSteps.Show(program, window);
        UserSteps.Click(program, window, "new_Click");
        ProgramFixture.WaitFor(() => program.Ui(() => F<PaletteListBox>(window, "list").SelectedIndex == 0 && F<RadPageView>(window, "WorkLightsWindowPage").Enabled));
        UserSteps.Type(program, F<FloatEditBox>(window, "intensity"), "0.3");
        UserSteps.Type(program, F<FloatEditBox>(window, "z"), "2");
        Assert.Equal(0.3, program.Ui(() => model.CallReal("WorkLight", 0, "Intensity")), 6);
        // For work lights the z field sets the Z component of SunDirection, which undo returns to
        // 0.
        Assert.Equal(2, program.Ui(() => model.CallVect3("WorkLight", 0, "SunDirection").Z));
        UserSteps.Undo(program);
        Assert.Equal(0, program.Ui(() => model.CallVect3("WorkLight", 0, "SunDirection").Z));
        UserSteps.Click(program, window, "copy_Click");
        // Undo restored the first light, and the copy makes a second one.
        Assert.Equal(2, program.Ui(() => model.CallInt("WorkLight", "GetCount")));
        UserSteps.Click(program, window, "delete_Click");
        Assert.Equal(1, program.Ui(() => model.CallInt("WorkLight", "GetCount")));
        UserSteps.Undo(program);
        Assert.Equal(2, program.Ui(() => model.CallInt("WorkLight", "GetCount")));
    }

    [Fact]
    public void AnimationPlaysStopsAndStepsThroughKeys()
    {
        Model model = program.NewModel();
        AnimationWindow window = AnimationWindow.Instance;
        UserSteps.Show(program, window);
        UserSteps.Click(program, window, "play_Click");
        // play_Click and stop_Click switch the model's playing state, read back through
        // GetPlaying.
        Assert.True(program.Ui(() => model.CallBool("Animation", "GetPlaying")));
        UserSteps.Click(program, window, "stop_Click");
        Assert.False(program.Ui(() => model.CallBool("Animation", "GetPlaying")));
        // LastKey jumps to frame 100, a new model's last frame. The current box is refreshed
        // later, so its text is polled.
        UserSteps.Click(program, window, "LastKey_Click");
        Assert.Equal(100, program.Ui(() => model.CallInt("Animation", "CurrentFrame")));
        ProgramFixture.WaitFor(() => program.Ui(() => F<IntegerEditBox>(window, "current").Text) == "100");
        UserSteps.Click(program, window, "FirstKey_Click");
        Assert.Equal(0, program.Ui(() => model.CallInt("Animation", "CurrentFrame")));
    }

    [Fact]
    public void AnimationRecordsAndDeletesKeys()
    {
        Model model = program.NewModel();
        AnimationWindow window = AnimationWindow.Instance;
        UserSteps.Show(program, window);
        // The record toggle button turns the model's Recording flag on and off.
        program.Ui(() => F<RadToggleButton>(window, "record").ToggleState = ToggleState.On);
        Assert.True(program.Ui(() => model.CallBool("Animation", "Recording")));
        UserSteps.Type(program, F<IntegerEditBox>(window, "current"), "20");
        // Deleting a key at frame 20 leaves the current frame at 20.
        UserSteps.Click(program, window, "DeleteKey_Click");
        Assert.Equal(20, program.Ui(() => model.CallInt("Animation", "CurrentFrame")));
        program.Ui(() => F<RadToggleButton>(window, "record").ToggleState = ToggleState.Off);
        Assert.False(program.Ui(() => model.CallBool("Animation", "Recording")));
    }

    [Fact]
    public void TheTimelineIsTypedAndUndone()
    {
        Model model = program.NewModel();
        AnimationWindow window = AnimationWindow.Instance;
        UserSteps.Show(program, window);
        // Four edits followed by four undos bring the timeline back to a new model's 100 frames,
        // 25 fps, frame 0 and fixed time step off.
        UserSteps.Type(program, F<IntegerEditBox>(window, "last"), "200");
        UserSteps.Type(program, F<FloatEditBox>(window, "frameRate"), "30");
        UserSteps.Type(program, F<IntegerEditBox>(window, "current"), "150");
        program.Ui(() => F<JallaLin.UI.CheckBox>(window, "fixedTimeStep").ToggleState = ToggleState.On);
        Assert.Equal(200, program.Ui(() => model.CallInt("Animation", "LastFrame")));
        Assert.Equal(30, program.Ui(() => model.CallReal("Animation", "FrameRate")));
        Assert.Equal(150, program.Ui(() => model.CallInt("Animation", "CurrentFrame")));
        Assert.True(program.Ui(() => model.CallBool("Animation", "FixedTimeStep")));
        for (int i = 0; i < 4; i++)
            UserSteps.Undo(program);
        Assert.Equal(100, program.Ui(() => model.CallInt("Animation", "LastFrame")));
        Assert.Equal(25, program.Ui(() => model.CallReal("Animation", "FrameRate")));
        Assert.Equal(0, program.Ui(() => model.CallInt("Animation", "CurrentFrame")));
        Assert.False(program.Ui(() => model.CallBool("Animation", "FixedTimeStep")));
    }
}
