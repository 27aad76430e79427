/*
 * Exercises the program's material, colour and picture palettes and their edit windows as a user
 * would, in xUnit tests that share one running program through the "Program" collection. UserSteps
 * holds the user's actions; each one runs on the UI thread through program.Ui or program.Call, and
 * ProgramFixture.WaitFor polls until the windows have followed. Tests either open a scene from a
 * temporary text file or start a new model, then click private handlers by name. They check
 * results through the model's CallInt, CallStr, CallReal and CallBool lookups, and take edits back
 * through Tracker.Instance. The palettes and windows are singletons that outlive each test, so
 * tests that dock or switch views restore them in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaLin;
using JallaLin.UI;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Xunit;

/// <summary>
/// What a user does in the windows, as small steps run on the program's UI thread.
/// </summary>
static class UserSteps
{
    /// <summary>Types text into a numeric box and presses Enter.</summary>
    internal static void Type(ProgramFixture program, NumericEditBox box, string text)
    {
        // Waiting for the ribbon's flag first means the refresh that follows this edit rereads the
        // materials instead of skipping them.
        Pace();
        ObjectSteps.Type(program, box, text);
    }

    /// <summary>Clicks a private button handler of a window or palette.</summary>
    internal static void Click(ProgramFixture program, object window, string handler)
    {
        // The window itself is passed as sender, with EventArgs.Empty, which is the shape of a
        // WinForms click handler.
        program.Call(window, handler, window, EventArgs.Empty);
    }

    /// <summary>Shows a docked window floating, as the user's View menu or an Edit does.</summary>
    internal static void Show(ProgramFixture program, ToolWindow window)
    {
        ObjectSteps.Show(program, window);
    }

    /// <summary>Shows a window from its status-bar menu item, as a user does: a hidden window floats.</summary>
    internal static void ShowFromMenu(ProgramFixture program, CustomToolWindow window)
    {
        program.Ui(() =>
        {
            // When the window is not hidden it gets an extra click first, so the final click
            // always comes from the state the summary describes, where a hidden window floats.
            if (window.DockState != DockState.Hidden) window.MenuItem.PerformClick();
            window.MenuItem.PerformClick();
        });
        // WaitFor polls from the test thread and reads Visible through Ui on each try, which
        // leaves the UI thread free to show the window between checks.
        ProgramFixture.WaitFor(() => program.Ui(() => window.Visible));
    }

    /// <summary>Opens a scene that holds the given elements, written in the player's text format.</summary>
    internal static Model OpenScene(ProgramFixture program, string elements)
    {
        // A "N" Guid is 32 hex digits without dashes, so every scene gets its own file name and
        // tests never reopen another test's file.
        string path = Path.Combine(Path.GetTempPath(), "jallalin-scene-" + Guid.NewGuid().ToString("N") + ".kmo");
        // The scene is a header line followed by the elements, each written as an "@Type" line and
        // then "Key=Value" lines, as the tests below build them.
        File.WriteAllText(path, "KMO-TEXT 1\n" + elements);
        return FileJobTests.Open(program, path);
    }

    /// <summary>Shows a palette from its menu item once the open scene's elements are listed in it.</summary>
    internal static void ShowPalette<T>(ProgramFixture program, Palette<T> palette, int count) where T : ModelElement, new()
    {
        ShowFromMenu(program, palette);
        // Both views must hold count entries: the list's rows and the thumbnail panel's swatches.
        // Tests can then click a swatch or read a row by index without racing the first refresh.
        // For the Steel and Wood scene, count is 2.
        ProgramFixture.WaitFor(() => program.Ui(() => ProgramFixture.Field<PaletteListBox>(palette, "list").Items.Count == count
            && ProgramFixture.Field<FlowLayoutPanel>(palette, "palette").Controls.Count == count));
    }

    /// <summary>Raises the mouse's own events on a control, in the order given.</summary>
    internal static void Mouse(Control target, MouseEventArgs e, params string[] events)
    {
        // Control's OnMouseDown, OnMouseClick, OnMouseDoubleClick and OnMouseUp are non-public
        // instance methods, so reflection raises the events directly, without real input. A
        // misspelt name makes GetMethod return null, and the Invoke then throws.
        foreach (string name in events)
            typeof(Control).GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, new object[] { e });
    }

    /// <summary>
    /// Clicks a palette's swatch, or double-clicks it, as the display sends a double click: both
    /// clicks go to the window that the first one hit, found by its handle; before the second one
    /// the program takes up the first (until taken holds).
    /// </summary>
    internal static void ClickSwatch(ProgramFixture program, PaletteLabel swatch, int clicks, Func<bool> taken = null)
    {
        // The handle of the swatch's first child is taken once. Every click finds its target again
        // from this handle, so the second click goes to the same window as the first even if the
        // palette has rebuilt its swatches.
        IntPtr window = program.Ui(() => swatch.Controls[0].Handle);
        for (int click = 1; click <= clicks; click++)
        {
            // Only the second click waits, for example until the swatch is highlighted, so the
            // double click arrives after the program has handled the single click.
            if (click == 2)
                ProgramFixture.WaitFor(taken);
            // The click count doubles as MouseEventArgs.Clicks. A value of 1 raises OnMouseClick
            // and a value of 2 raises OnMouseDoubleClick, both at point (10, 10) with no wheel
            // delta.
            var e = new MouseEventArgs(MouseButtons.Left, click, 10, 10, 0);
            program.Ui(() =>
            {
                // Control.FromHandle returns null once no control owns the handle any more, which
                // the assert reports as a vanished window.
                Control target = Control.FromHandle(window);
                Assert.True(target != null, "The window that the first click hit is gone.");
                Mouse(target, e, "OnMouseDown", e.Clicks == 1 ? "OnMouseClick" : "OnMouseDoubleClick", "OnMouseUp");
            });
        }
    }

    /// <summary>
    /// Takes back exactly one step. Pacing first lets the refresh after the undo reread the
    /// restored scene.
    /// </summary>
    internal static void Undo(ProgramFixture program)
    {
        Pace();
        program.Ui(() => Tracker.Instance.Undo(1));
    }

    /// <summary>
    /// Waits for the ribbon's once-a-second flag that lets the next refresh read the materials
    /// and pictures again, as a user's pace between two edits gives it.
    /// </summary>
    internal static void Pace()
    {
        // The flag is read straight from the test thread, not through program.Ui, and WaitFor
        // keeps polling until it is set.
        ProgramFixture.WaitFor(() => RibbonBar.Instance.exitFlag);
    }

}

/// <summary>
/// Tests in one xUnit collection never run in parallel. This matters here because every test drives
/// the same program and the same singleton windows.
/// </summary>
[Collection("Program")]
public class MaterialJobTests
{
    /// <summary>
    /// The fixture is shared by the whole collection, so state left in MaterialPalette.Instance and
    /// similar singletons carries over to the next test.
    /// </summary>
    readonly ProgramFixture program;

    public MaterialJobTests(ProgramFixture program)
    {
        this.program = program;
    }

    /// <summary>
    /// Reads a private field of a window or palette by name, such as "list" or "delete".
    /// </summary>
    T F<T>(object owner, string name)
    {
        return ProgramFixture.Field<T>(owner, name);
    }

    /// <summary>
    /// cl is an element class name such as "Material", "Color" or "Picture". Counting runs on the
    /// UI thread through the model's own GetCount.
    /// </summary>
    int Count(Model model, string cl)
    {
        return program.Ui(() => model.CallInt(cl, "GetCount"));
    }

    [Fact]
    public void MaterialsPaletteMakesCopiesAndDeletesWithUndo()
    {
        // Starts from two materials, Steel at index 0 and Wood at index 1.
        Model model = UserSteps.OpenScene(program, "@Material\nName=Steel\n@Material\nName=Wood\n");
        MaterialPalette palette = MaterialPalette.Instance;
        UserSteps.ShowPalette(program, palette, 2);
        // New adds a material at index 2 and makes it current. Copy then duplicates that one at
        // index 3, which is why the assertion below compares index 3's name with index 2's name
        // plus " copy".
        UserSteps.Click(program, palette, "new_Click");
        UserSteps.Click(program, palette, "copy_Click");
        Assert.Equal(4, Count(model, "Material"));
        Assert.Equal(program.Ui(() => model.CallStr("Material", 2, "Name")) + " copy", program.Ui(() => model.CallStr("Material", 3, "Name")));
        PaletteListBox list = F<PaletteListBox>(palette, "list");
        // The counts are read from the model at once, but the list only follows on a later
        // refresh, so the test waits for its four rows.
        ProgramFixture.WaitFor(() => program.Ui(() => list.Items.Count) == 4);

        // Pacing before Delete means the refresh after the deletion is allowed to reread the
        // materials, so the list can drop to three rows.
        UserSteps.Pace();
        UserSteps.Click(program, palette, "delete_Click");
        Assert.Equal(3, Count(model, "Material"));
        // The user sees the row go before undoing: the list reads the materials at most once a
        // second, on a refresh that finds the scene changed.
        ProgramFixture.WaitFor(() => program.Ui(() => list.Items.Count) == 3);
        UserSteps.Undo(program);
        Assert.Equal(4, Count(model, "Material"));
        ProgramFixture.WaitFor(() => program.Ui(() => list.Items.Count) == 4);

        // Clean leaves no material in this scene. A single undo brings back all four, so Clean is
        // recorded as one step.
        UserSteps.Click(program, palette, "clean_Click");
        Assert.Equal(0, Count(model, "Material"));
        UserSteps.Undo(program);
        Assert.Equal(4, Count(model, "Material"));
    }

    [Fact]
    public void PaletteSwitchesBetweenThumbnailsAndList()
    {
        // Switching views needs no elements, so an empty new model is enough.
        program.NewModel();
        MaterialPalette palette = MaterialPalette.Instance;
        RadDropDownButton options = F<RadDropDownButton>(palette, "options");
        RadPanel middle = F<RadPanel>(palette, "middle");
        // options_Click chooses the view from its sender. With listItem, the list goes into the
        // middle panel.
        program.Call(palette, "options_Click", F<RadMenuItem>(palette, "listItem"), EventArgs.Empty);
        Assert.True(program.Ui(() => middle.Controls.Contains(F<PaletteListBox>(palette, "list"))));
        // With paletteItem, the scroller holding the thumbnails comes back and is the middle
        // panel's only child, so the list has been removed.
        program.Call(palette, "options_Click", F<RadMenuItem>(palette, "paletteItem"), EventArgs.Empty);
        Assert.True(program.Ui(() => middle.Controls.Contains(F<RadScrollablePanel>(palette, "scroller")) && middle.Controls.Count == 1));
    }

    [Fact]
    public void EditOpensTheMaterialWindowOnTheCurrentMaterial()
    {
        Model model = program.NewModel();
        MaterialPalette palette = MaterialPalette.Instance;
        UserSteps.Show(program, palette);
        UserSteps.Click(program, palette, "new_Click");
        // The window is hidden first, so only Edit can account for it being shown afterwards.
        program.Ui(() => MaterialWindow.Instance.DockState = DockState.Hidden);
        UserSteps.Click(program, palette, "edit_Click");
        Assert.True(program.Ui(() => MaterialWindow.Instance.DockState != DockState.Hidden && MaterialWindow.Instance.Visible));
        Telerik.WinControls.UI.RadTextBox name = F<Telerik.WinControls.UI.RadTextBox>(MaterialWindow.Instance, "name");
        // The first material of a new model is named "Material 1", and the window's name box shows
        // it once it has read the current material.
        ProgramFixture.WaitFor(() => program.Ui(() => name.Text) == "Material 1");
    }

    [Fact]
    public void SimplifyMergesDuplicateMaterials()
    {
        Model model = program.NewModel();
        MaterialPalette palette = MaterialPalette.Instance;
        UserSteps.Show(program, palette);
        // New and then Copy give two materials with equal settings. Simplify merges them into one.
        UserSteps.Click(program, palette, "new_Click");
        UserSteps.Click(program, palette, "copy_Click");
        UserSteps.Click(program, palette, "simplify_Click");
        Assert.Equal(1, Count(model, "Material"));
    }

    /// <summary>Makes a new model with one material shown in the material window.</summary>
    Model ModelWithMaterial()
    {
        Model model = program.NewModel();
        UserSteps.Show(program, MaterialPalette.Instance);
        UserSteps.Click(program, MaterialPalette.Instance, "new_Click");
        UserSteps.Show(program, MaterialWindow.Instance);
        // The window is enabled only when it has a material to edit, so the tests that follow can
        // type into it at once.
        ProgramFixture.WaitFor(() => program.Ui(() => MaterialWindow.Instance.Enabled));
        return model;
    }

    [Fact]
    public void MaterialParametersAreTypedAndUndone()
    {
        Model model = ModelWithMaterial();
        MaterialWindow window = MaterialWindow.Instance;
        // The box takes percent and the model stores a fraction: 2.5 becomes 0.025.
        UserSteps.Type(program, F<FloatEditBox>(window, "ambient"), "2.5");
        Assert.Equal(0.025, program.Ui(() => model.CallReal("Material", 0, "Ambient")), 6);
        UserSteps.Type(program, F<FloatEditBox>(window, "transparency"), "40");
        // The user clicks back into the window, which shows the material again.
        program.Call(window, "MaterialWindow_Enter", window, EventArgs.Empty);
        // The edges opacity box is typed only once it is enabled, which happens after the window
        // has reread the material on Enter.
        ProgramFixture.WaitFor(() => program.Ui(() => F<FloatEditBox>(window, "edgesOpacity").Enabled));
        // 30 typed here is stored as 0.3, as the assertion below checks.
        UserSteps.Type(program, F<FloatEditBox>(window, "edgesOpacity"), "30");
        UserSteps.Type(program, F<FloatEditBox>(window, "scale"), "2");
        // The toggle state is set directly, and the model reads TwoSided as true right after, so
        // this edit needs no Enter.
        program.Ui(() => F<JallaLin.UI.CheckBox>(window, "twoSided").ToggleState = Telerik.WinControls.Enumerations.ToggleState.On);
        Assert.Equal(0.3, program.Ui(() => model.CallReal("Material", 0, "EdgesOpacity")), 6);
        Assert.True(program.Ui(() => model.CallBool("Material", 0, "TwoSided")));

        // Five edits were made: ambient, transparency, edges opacity, scale and two-sided. Each is
        // one undo step, so five undos give back the new material's values: ambient 0.2, edges
        // opacity 0, scale 1 and one-sided.
        for (int i = 0; i < 5; i++)
            UserSteps.Undo(program);
        Assert.Equal(0.2, program.Ui(() => model.CallReal("Material", 0, "Ambient")), 6);
        Assert.Equal(0, program.Ui(() => model.CallReal("Material", 0, "EdgesOpacity")), 6);
        Assert.Equal(1, program.Ui(() => model.CallReal("Material", 0, "Scale")), 6);
        Assert.False(program.Ui(() => model.CallBool("Material", 0, "TwoSided")));
    }

    [Fact]
    public void TheMaterialPreviewShowsTheEditedMaterial()
    {
        Model model = ModelWithMaterial();
        MaterialWindow window = MaterialWindow.Instance;
        UserSteps.Type(program, F<FloatEditBox>(window, "emissive"), "70");
        // The window renders its own preview model, and the check below reads the material from
        // there rather than from the scene.
        Model preview = window.preview;
        ProgramFixture.WaitFor(() => program.Ui(() =>
        {
            // k is the preview's first instance's material index. It stays below 0 until the
            // preview has an instance with a material, so the emissive value of 0.7 (typed as 70)
            // is read only after that.
            int k = preview.CallIndex("Instance", 0, "Material");
            return k >= 0 && Math.Abs(preview.CallReal("Material", k, "Emissive") - 0.7) < 1e-6;
        }));
    }

    [Fact]
    public void MaterialColoursArePickedAndUndone()
    {
        Model model = ModelWithMaterial();
        // ColorPalette's New works without the palette being shown, and the colour list follows on
        // a later refresh.
        UserSteps.Click(program, ColorPalette.Instance, "new_Click");
        ProgramFixture.WaitFor(() => program.Ui(() => model.Colors.Count) == 1);
        DropComboBox<JallaLin.Color> diffuse = F<DropComboBox<JallaLin.Color>>(MaterialWindow.Instance, "diffuseColor");
        program.Ui(() => diffuse.SelectedElement = model.Colors[0]);
        // The material stores the colour as its index, "0". After one undo it reads "null" again.
        Assert.Equal("0", program.Ui(() => model.CallStr("Material", 0, "DiffuseColor")));
        UserSteps.Undo(program);
        Assert.Equal("null", program.Ui(() => model.CallStr("Material", 0, "DiffuseColor")));
    }

    static string PictureFile()
    {
        // A 4 by 4 blank PNG at its own temporary path, so each test loads a real picture file.
        string path = Path.Combine(Path.GetTempPath(), "jallalin-picture-" + Guid.NewGuid().ToString("N") + ".png");
        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(4, 4))
            bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
        return path;
    }

    /// <summary>The Pictures palette's New, answered with a file as the user picks one.</summary>
    void NewPicture(string path)
    {
        // BeginInvoke queues the click on the designer's thread and returns at once. New opens a
        // file dialog, and AnswerFile fills that dialog in from the test thread. Calling the
        // handler through program.Ui would wait for the dialog and never reach the answer.
        program.Designer.BeginInvoke((Action)(() => program.Call(PicturePalette.Instance, "new_Click", PicturePalette.Instance, EventArgs.Empty)));
        ProgramFixture.AnswerFile(path);
    }

    [Fact]
    public void MaterialMapsAndMappingAreSetAndUndone()
    {
        Model model = ModelWithMaterial();
        UserSteps.Show(program, PicturePalette.Instance);
        NewPicture(PictureFile());
        ProgramFixture.WaitFor(() => program.Ui(() => model.Pictures.Count) == 1);
        MaterialWindow window = MaterialWindow.Instance;
        UserSteps.Pace();
        // Pacing first lets the next refresh reread the pictures, so the texture box offers the
        // new picture.
        program.Ui(() => F<DropComboBox<Picture>>(window, "texture").SelectedElement = model.Pictures[0]);
        Assert.Equal("0", program.Ui(() => model.CallStr("Material", 0, "Texture")));
        // The scale boxes are typed only once they are enabled, which the test waits for after the
        // texture is set.
        ProgramFixture.WaitFor(() => program.Ui(() => F<FloatEditBox>(window, "textureScaleX").Enabled));
        // Index 1 is a projection other than UV, as the NotEqual below confirms.
        program.Ui(() => F<RadComboBox>(window, "textureProjection").SelectedIndex = 1);
        UserSteps.Type(program, F<FloatEditBox>(window, "textureScaleX"), "3");
        // Typing 3 into the X scale gives "3,1", with Y left at 1.
        Assert.Equal("3,1", program.Ui(() => model.CallStr("Material", 0, "TextureScales")));
        Assert.NotEqual("UV", program.Ui(() => model.CallStr("Material", 0, "TextureProjection")));
        // Three undos take back, in reverse order, the scale, the projection and the texture. That
        // leaves scales "1,1", projection "UV" and no texture.
        UserSteps.Undo(program);
        UserSteps.Undo(program);
        UserSteps.Undo(program);
        Assert.Equal("1,1", program.Ui(() => model.CallStr("Material", 0, "TextureScales")));
        Assert.Equal("UV", program.Ui(() => model.CallStr("Material", 0, "TextureProjection")));
        Assert.Equal("null", program.Ui(() => model.CallStr("Material", 0, "Texture")));
    }

    [Fact]
    public void MaterialSolidTextureAndColourMapArePicked()
    {
        // A scene that has a material, a solid texture and a colour map, opened as a file.
        Model made = program.NewModel();
        string path = Path.Combine(Path.GetTempPath(), "jallalin-solid-" + Guid.NewGuid().ToString("N") + ".kmo");
        // The elements are made through the model's own calls and saved, and the file is then
        // reopened as a user opens a scene.
        program.Ui(() => { made.Call("Material", "New"); made.Call("SolidTexture", "New"); made.Call("ColorMap", "New"); made.Call("Model", "Save", path); });
        program.Ui(() => Model.OpenPath(path));
        // The reopened scene is a different model from made, and the window is enabled once it
        // holds the scene's material.
        ProgramFixture.WaitFor(() => Model.Active != made && Model.Active != null && program.Ui(() => MaterialWindow.Instance.Enabled));
        Model model = Model.Active;
        UserSteps.Show(program, MaterialWindow.Instance);
        MaterialWindow window = MaterialWindow.Instance;
        DropComboBox<SolidTexture> solid = F<DropComboBox<SolidTexture>>(window, "solidTexture");
        // The window shows the material as the player has it once the first refresh read it.
        ProgramFixture.WaitFor(() => program.Ui(() => solid.Items.Count > 0 && solid.SelectedElement == null));
        UserSteps.Pace();
        program.Ui(() => solid.SelectedElement = model.SolidTextures[0]);
        Assert.Equal("0", program.Ui(() => model.CallStr("Material", 0, "SolidTexture")));
        DropComboBox<ColorMap> map = F<DropComboBox<ColorMap>>(window, "colorMap");
        // The colour map box is waited on until it is enabled, filled and empty, after the solid
        // texture has been picked.
        ProgramFixture.WaitFor(() => program.Ui(() => map.Enabled && map.Items.Count > 0 && map.SelectedElement == null));
        program.Ui(() => map.SelectedElement = model.ColorMaps[0]);
        Assert.Equal("0", program.Ui(() => model.CallStr("Material", 0, "ColorMap")));
        // One undo takes back only the colour map. The solid texture stays set.
        UserSteps.Undo(program);
        Assert.Equal("null", program.Ui(() => model.CallStr("Material", 0, "ColorMap")));
    }

    [Fact]
    public void ColoursPaletteDisablesDeleteForAColourInUse()
    {
        Model model = ModelWithMaterial();
        ColorPalette palette = ColorPalette.Instance;
        UserSteps.Show(program, palette);
        UserSteps.Click(program, palette, "new_Click");
        UserSteps.Click(program, palette, "new_Click");
        ProgramFixture.WaitFor(() => program.Ui(() => model.Colors.Count) == 2);
        // Colour 0 becomes the material's ambient colour, so it is in use and colour 1 is not.
        program.Ui(() => model.Materials[0].AmbientColor = model.Colors[0]);
        program.Ui(() => model.Colors.Current = model.Colors[0]);
        RadButton delete = F<RadButton>(palette, "delete");
        // Delete turns off only after the palette has followed the current colour to index 0,
        // which is in use.
        ProgramFixture.WaitFor(() => program.Ui(() => !delete.Enabled && model.Colors.Current.Index == 0));
        // Clean removes only the unused colour: 2 becomes 1, and one undo brings it back.
        UserSteps.Click(program, palette, "clean_Click");
        Assert.Equal(1, Count(model, "Color"));
        UserSteps.Undo(program);
        Assert.Equal(2, Count(model, "Color"));
    }

    [Fact]
    public void ColoursPaletteUndoesADeleteWithTheNameAndMergesDuplicates()
    {
        Model model = UserSteps.OpenScene(program, "@Color\nName=Red\nRGB=1,0,0\n@Color\nName=Green\nRGB=0,1,0\n");
        ColorPalette palette = ColorPalette.Instance;
        UserSteps.ShowPalette(program, palette, 2);
        // Red is made current, so Delete removes it.
        program.Ui(() => model.Colors.Current = model.Colors[0]);
        UserSteps.Click(program, palette, "delete_Click");
        Assert.Equal(1, Count(model, "Color"));
        UserSteps.Undo(program);
        Assert.Equal(2, Count(model, "Color"));
        // After the undo, Red keeps its name, but its index is not checked, so both slots are
        // searched.
        Assert.Contains("Red", program.Ui(() => new[] { model.CallStr("Color", 0, "Name"), model.CallStr("Color", 1, "Name") }));

        UserSteps.Click(program, palette, "new_Click");
        // New and Copy add two equal colours, giving 4. Simplify merges that pair, giving 3, while
        // Red and Green stay.
        UserSteps.Click(program, palette, "copy_Click");
        Assert.Equal(4, Count(model, "Color"));
        UserSteps.Click(program, palette, "simplify_Click");
        Assert.Equal(3, Count(model, "Color"));
    }

    Model OpenRedAndGreen()
    {
        Model model = UserSteps.OpenScene(program, "@Color\nName=Red\nRGB=1,0,0\n@Color\nName=Green\nRGB=0,1,0\n");
        UserSteps.ShowPalette(program, ColorPalette.Instance, 2);
        // Once the palette lists the names, the first reading of the colours has reached the windows.
        PaletteListBox list = F<PaletteListBox>(ColorPalette.Instance, "list");
        ProgramFixture.WaitFor(() => program.Ui(() => list.Items[1].Text == "Green"));
        // The colour window starts each test hidden, so any test that sees it shown knows Edit or
        // a double click showed it.
        ObjectSteps.Hide(program, ColorWindow.Instance);
        return model;
    }

    PaletteLabel Swatch(object palette, int i)
    {
        // Swatch i is the i-th control of the thumbnail panel, in the same order as the model's
        // colours.
        return program.Ui(() => (PaletteLabel)F<FlowLayoutPanel>(palette, "palette").Controls[i]);
    }

    /// <summary>Makes a colour current and waits until the palette has followed, as the user sees it.</summary>
    void MakeCurrent(Model model, int i)
    {
        program.Ui(() => model.Colors.Current = model.Colors[i]);
        PaletteLabel swatch = Swatch(ColorPalette.Instance, i);
        // The highlight marks the palette's current swatch. Waiting for it means the palette has
        // caught up with the model.
        ProgramFixture.WaitFor(() => program.Ui(() => swatch.Highlight));
    }

    /// <summary>Waits until the colour window shows the named colour, as the user sees it.</summary>
    void ColourWindowShows(string name, System.Drawing.Color color)
    {
        ColorWindow window = ColorWindow.Instance;
        // The colours are compared by ToArgb because System.Drawing.Color equality also compares
        // whether a colour is named. Color.Lime would not equal the same colour read back from the
        // selector.
        ProgramFixture.WaitFor(() => program.Ui(() => window.Visible && F<JallaLin.UI.TextBox>(window, "name").Text == name
            && F<RadColorSelector>(window, "selector").SelectedColor.ToArgb() == color.ToArgb()));
    }

    [Fact]
    public void ColoursPaletteEditShowsTheCurrentColourFloatedOrDockedBehindATab()
    {
        Model model = OpenRedAndGreen();
        ColorPalette palette = ColorPalette.Instance;
        ColorWindow window = ColorWindow.Instance;
        MakeCurrent(model, 1);
        UserSteps.Click(program, palette, "edit_Click");
        // Green was written as RGB 0,1,0, which is System.Drawing.Color.Lime.
        ColourWindowShows("Green", System.Drawing.Color.Lime);
        Assert.Equal(DockState.Floating, program.Ui(() => window.DockState));
        try
        {
            // Docked in the palette's strip, behind the palette's tab (clicked), the window does not
            // follow the current colour until Edit brings it forward.
            program.Ui(() => { window.DockState = DockState.Docked; palette.DockState = DockState.Docked; palette.DockManager.ActiveWindow = palette; });
            Assert.True(program.Ui(() => window.DockTabStrip == palette.DockTabStrip && palette.DockTabStrip.ActiveWindow == palette));
            MakeCurrent(model, 0);
            UserSteps.Click(program, palette, "edit_Click");
            ColourWindowShows("Red", System.Drawing.Color.Red);
            // After Edit, the colour window is the active tab of the shared strip.
            Assert.Equal(window, program.Ui(() => window.DockTabStrip.ActiveWindow));
        }
        finally
        {
            // The palette and the window are singletons, so both go back to hidden even when an
            // assertion fails, leaving later tests unaffected.
            program.Ui(() => { window.DockState = DockState.Hidden; palette.DockState = DockState.Hidden; });
        }
    }

    [Fact]
    public void ADoubleClickOnASwatchThatIsNotCurrentOpensItsWindow()
    {
        Model model = OpenRedAndGreen();
        MakeCurrent(model, 0);
        // Green is not current. The first click must make it current before the second click
        // counts as a double click on the current swatch.
        PaletteLabel green = Swatch(ColorPalette.Instance, 1);
        UserSteps.ClickSwatch(program, green, 2, () => program.Ui(() => green.Highlight));
        ColourWindowShows("Green", System.Drawing.Color.Lime);
        Assert.Equal(DockState.Floating, program.Ui(() => ColorWindow.Instance.DockState));
    }

    [Fact]
    public void AColourIsRenamedAndPickedInTheColourWindow()
    {
        Model model = program.NewModel();
        UserSteps.Show(program, ColorPalette.Instance);
        UserSteps.Click(program, ColorPalette.Instance, "new_Click");
        UserSteps.Click(program, ColorPalette.Instance, "edit_Click");
        ColorWindow window = ColorWindow.Instance;
        ProgramFixture.WaitFor(() => program.Ui(() => window.Enabled && window.Visible));
        // Setting the name box's text writes through to the colour at once, as the next assertion
        // checks.
        program.Ui(() => F<JallaLin.UI.TextBox>(window, "name").Text = "Sky");
        Assert.Equal("Sky", program.Ui(() => model.CallStr("Color", 0, "Name")));
        RadColorSelector selector = F<RadColorSelector>(window, "selector");
        // A new colour starts white, RGB 1,1,1, which the undo below returns to.
        ProgramFixture.WaitFor(() => program.Ui(() => selector.SelectedColor.ToArgb() == System.Drawing.Color.White.ToArgb()));
        program.Ui(() =>
        {
            // The selector's second child is cast to its hex text box. Calling the private ReadHex
            // applies the text as if the user had confirmed it: "FF0000" becomes RGB "1,0,0".
            System.Windows.Forms.TextBox hex = (System.Windows.Forms.TextBox)selector.Controls[1];
            hex.Text = "FF0000";
            program.Call(selector, "ReadHex");
        });
        Assert.Equal("1,0,0", program.Ui(() => model.CallStr("Color", 0, "RGB")));
        UserSteps.Undo(program);
        Assert.Equal("1,1,1", program.Ui(() => model.CallStr("Color", 0, "RGB")));
    }

    [Fact]
    public void PicturesAreLoadedCopiedDeletedAndSimplified()
    {
        Model model = UserSteps.OpenScene(program, "@Picture\nName=clip\nFileName=" + Path.Combine(Path.GetTempPath(), "clip.avi") + "\n");
        PicturePalette palette = PicturePalette.Instance;
        UserSteps.ShowPalette(program, palette, 1);
        // The clip is a video: the palette's menu offers to repeat it.
        program.Ui(() => model.Pictures.Current = model.Pictures[0]);
        // The menu's opening handler is called directly, since it decides whether Repeat is
        // enabled for the current picture.
        program.Call(palette, "menu_DropDownOpened", palette, EventArgs.Empty);
        Assert.True(program.Ui(() => F<RadMenuItem>(palette, "repeat").Enabled));
        UserSteps.Click(program, palette, "repeat_Click");
        Assert.True(program.Ui(() => model.CallBool("Picture", 0, "RepeatVideo")));

        string path = PictureFile();
        NewPicture(path);
        Assert.Equal(path, program.Ui(() => model.CallStr("Picture", 1, "FileName")));
        // A new picture is named after its file without the extension.
        Assert.Equal(Path.GetFileNameWithoutExtension(path), program.Ui(() => model.CallStr("Picture", 1, "Name")));
        program.Ui(() => model.Pictures.Current = model.Pictures[1]);
        program.Call(palette, "menu_DropDownOpened", palette, EventArgs.Empty);
        Assert.False(program.Ui(() => F<RadMenuItem>(palette, "repeat").Enabled));

        // Open replaces the current picture's file, here picture 1, through the same queued dialog
        // as New. A single undo restores the earlier path.
        program.Designer.BeginInvoke((Action)(() => program.Call(palette, "open_Click", palette, EventArgs.Empty)));
        string other = PictureFile();
        ProgramFixture.AnswerFile(other);
        Assert.Equal(other, program.Ui(() => model.CallStr("Picture", 1, "FileName")));
        UserSteps.Undo(program);
        Assert.Equal(path, program.Ui(() => model.CallStr("Picture", 1, "FileName")));

        // Copy duplicates the current picture, giving 3, and Simplify merges the duplicate back,
        // giving 2.
        UserSteps.Click(program, palette, "copy_Click");
        Assert.Equal(3, Count(model, "Picture"));
        UserSteps.Click(program, palette, "simplify_Click");
        Assert.Equal(2, Count(model, "Picture"));
        program.Ui(() => model.Pictures.Current = model.Pictures[0]);
        UserSteps.Click(program, palette, "delete_Click");
        Assert.Equal(1, Count(model, "Picture"));
        UserSteps.Undo(program);
        // The undone delete may come back at either index, so both names are searched for "clip".
        Assert.Contains("clip", program.Ui(() => new[] { model.CallStr("Picture", 0, "Name"), model.CallStr("Picture", 1, "Name") }));
    }

    [Fact]
    public void TheListShownAfterAThumbnailWasPickedShowsEveryRowAndTheirMenus()
    {
        Model model = UserSteps.OpenScene(program, "@Picture\nName=first\nFileName=" + Path.Combine(Path.GetTempPath(), "first.avi")
            + "\n@Picture\nName=second\nFileName=" + PictureFile() + "\n");
        PicturePalette palette = PicturePalette.Instance;
        UserSteps.ShowPalette(program, palette, 2);
        PaletteListBox list = F<PaletteListBox>(palette, "list");
        ListBox rows = program.Ui(() => list.Controls.OfType<ListBox>().Single());
        PaletteLabel second = Swatch(palette, 1);
        // A single click on the second swatch makes it current. The list, still hidden, selects
        // row 1 too.
        UserSteps.ClickSwatch(program, second, 1);
        ProgramFixture.WaitFor(() => program.Ui(() => second.Highlight && rows.SelectedIndex == 1));
        // Switching to the list view must show every row from the top and keep row 1 selected, as
        // the next asserts check.
        program.Ui(() => F<RadMenuItem>(palette, "listItem").PerformClick());
        try
        {
            Assert.Equal(0, program.Ui(() => rows.TopIndex));
            Assert.Equal(1, program.Ui(() => rows.SelectedIndex));
            // The first picture, a video, is right-clicked in the list: its menu offers to repeat it.
            ToolStripDropDown menu = ScriptJobTests.RightClick(program, palette, 0);
            Assert.Equal(0, program.Ui(() => model.Pictures.Current.Index));
            Assert.True(program.Ui(() => F<RadMenuItem>(palette, "repeat").Enabled));
            program.Ui(() => menu.Close());
        }
        finally
        {
            // Returns the palette to thumbnails for later tests, even after a failed assertion.
            program.Ui(() => F<RadMenuItem>(palette, "paletteItem").PerformClick());
        }
    }

    [Fact]
    public void UnusedAsksThePlayerWithoutDeleting()
    {
        Model model = ModelWithMaterial();
        UserSteps.Click(program, ColorPalette.Instance, "new_Click");
        UserSteps.Click(program, ColorPalette.Instance, "new_Click");
        ProgramFixture.WaitFor(() => program.Ui(() => model.Colors.Count) == 2);
        // Colour 1 becomes the material's specular colour, so colour 0 is the only unused one.
        program.Ui(() => model.Materials[0].SpecularColor = model.Colors[1]);
        Assert.True(program.Ui(() => model.Colors.Unused(model.Colors[0])));
        Assert.False(program.Ui(() => model.Colors.Unused(model.Colors[1])));
        // Unused with no argument reports true here, but the count stays 2: asking does not
        // delete.
        Assert.True(program.Ui(() => model.Colors.Unused()));
        Assert.Equal(2, Count(model, "Color"));
        // The inquiry is over: the next delete takes effect.
        Assert.True(program.Ui(() => model.Colors.Delete(model.Colors[0])));
        Assert.Equal(1, Count(model, "Color"));
        // With the unused colour gone, no unused colour is left.
        Assert.False(program.Ui(() => model.Colors.Unused()));
    }

    [Fact]
    public void ElementListReportsAddsDeletesAndResets()
    {
        Model model = program.NewModel();
        // A fresh ColorList for the model. Its ListChanged events are recorded as "type index".
        ColorList list = program.Ui(() => new ColorList(model));
        System.Collections.Generic.List<string> events = new System.Collections.Generic.List<string>();
        list.ListChanged += (s, e) => events.Add(e.ListChangedType + " " + e.NewIndex);
        program.Ui(() => { list.Update(); model.CallIndex("Color", "New"); list.Update(); });
        // The first Update on an empty model sends Reset with index -1. After one colour is added,
        // the next Update sends ItemAdded 0 and then ItemChanged 0.
        Assert.Equal(new[] { "Reset -1", "ItemAdded 0", "ItemChanged 0" }, events);
        events.Clear();
        // The first Update finds nothing changed. After the rename, the second Update sends only
        // ItemChanged 0.
        program.Ui(() => { list.Update(); list[0].Name = "x"; list.Update(); });
        // An update that finds nothing changed sends nothing.
        Assert.Equal(new[] { "ItemChanged 0" }, events);
        events.Clear();
        program.Ui(() => { model.CallIndex("Color", "New"); model.CallIndex("Color", "New"); list.Update(); });
        // With two colours added between updates, Update sends a single Reset instead of two
        // ItemAdded events, and the list then holds 3.
        Assert.Equal(new[] { "Reset -1" }, events);
        Assert.Equal(3, list.Count);
        events.Clear();
        program.Ui(() => { list.Delete(list[2]); list.Update(); });
        // Deleting through the list reports ItemDeleted at the removed index 2 as the first event,
        // and the list then holds 2.
        Assert.Equal("ItemDeleted 2", events[0]);
        Assert.Equal(2, list.Count);
    }
}
