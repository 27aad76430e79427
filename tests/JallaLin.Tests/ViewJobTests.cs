/*
 * Exercises the ribbon's display, rendering-mode, antialiasing and snapshot controls and the
 * status strip's full-screen, view size and size preset controls on a new model, and checks each
 * action by reading the model's state back. Controls are fetched by field name through
 * ProgramFixture.Field, and their reads and clicks go through program.Ui. Where a handler opens a
 * modal dialog, the call is queued with Designer.BeginInvoke so the test thread stays free to
 * answer it with Answer or AnswerFile. Tests that change shared state, such as the size list or
 * the scripts toggle, restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaLin;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Xunit;
using StatusStrip = JallaLin.StatusStrip;

[Collection("Program")]
public class ViewJobTests
{
    readonly ProgramFixture program;

    public ViewJobTests(ProgramFixture program)
    {
        this.program = program;
    }


    /// <summary>
    /// Returns the ribbon singleton's field of that name as T; the names are the ribbon's own field
    /// names, such as axes or wireframe.
    /// </summary>
    T Ribbon<T>(string name)
    {
        return ProgramFixture.Field<T>(RibbonBar.Instance, name);
    }

    /// <summary>
    /// Reads a status strip label's text on the UI thread; callers use WaitFor where the text
    /// follows a later refresh.
    /// </summary>
    string Label(string name)
    {
        return program.Ui(() => ProgramFixture.Field<RadLabelElement>(StatusStrip.Instance, name).Text);
    }

    [Fact]
    public void DisplayTogglesShowAndHideAxesSelectionAndLights()
    {
        Model m = program.NewModel();
        var axes = Ribbon<RadToggleButtonElement>("axes");
        var selection = Ribbon<RadToggleButtonElement>("selection");
        var lights = Ribbon<RadToggleButtonElement>("lights");
        // Each pass drives all three toggles to one state, on and then off, so the result does not
        // depend on what an earlier test left.
        foreach (ToggleState state in new[] { ToggleState.On, ToggleState.Off })
        {
            program.Ui(() =>
            {
                foreach (var toggle in new[] { axes, selection, lights })
                    if (toggle.ToggleState != state) toggle.PerformClick();
            });
            bool on = state == ToggleState.On;
            // On maps to Reference axes and Highlight selection; off maps both to None.
            Assert.Equal(on ? "Reference" : "None", program.Ui(() => m.CallStr("View", "AxesStyle")));
            Assert.Equal(on ? "Highlight" : "None", program.Ui(() => m.CallStr("View", "SelectionStyle")));
            Assert.Equal(on, program.Ui(() => m.CallBool("View", "LightsVisible")));
        }
    }

    [Fact]
    public void RenderingModeButtonsActAsOneChoice()
    {
        Model m = program.NewModel();
        foreach (string name in new[] { "wireframe", "flat", "textured", "realistic" })
        {
            var button = Ribbon<RadToggleButtonElement>(name);
            program.Ui(() => button.PerformClick());
            // Each mode button's Tag holds the ShadingMode it sets, and the renderer's Shading
            // must equal it.
            Assert.Equal((ShadingMode)button.Tag, program.Ui(() => m.CallEnum<ShadingMode>("Renderer", "Shading")));
            // Exactly one of the four buttons is on after any click.
            Assert.Equal(1, program.Ui(() => new[] { "wireframe", "flat", "textured", "realistic" }.Count(n => Ribbon<RadToggleButtonElement>(n).ToggleState == ToggleState.On)));
        }
    }

    [Fact]
    public void AntialiasingMenuSetsTheRenderer()
    {
        Model m = program.NewModel();
        var split = Ribbon<RadSplitButtonElement>("antialiasing");
        // The items are copied into a list on the UI thread, then clicked one by one; each item's
        // Tag is the AntialiasingMode the renderer must report.
        foreach (RadMenuItem item in program.Ui(() => split.Items.OfType<RadMenuItem>().ToList()))
        {
            program.Ui(() => item.PerformClick());
            Assert.Equal((AntialiasingMode)item.Tag, program.Ui(() => m.CallEnum<AntialiasingMode>("Renderer", "Antialiasing")));
        }
    }

    [Fact]
    public void SnapshotToFileWritesEachFormatAtTheOptionsSize()
    {
        Model m = program.NewModel();
        // The expected picture size is the Snapshot/Dimensions option.
        Size size = (Size)Options.Instance["Snapshot", "Dimensions"].Value;
        // The snapshot items carry a bool Tag: true for the item that writes a file, false for the
        // clipboard item.
        RadMenuItem toFile = program.Ui(() => Ribbon<RadSplitButtonElement>("snapshot").Items.OfType<RadMenuItem>().First(i => (bool)i.Tag));
        // The unique temp folder is deleted with its contents in finally.
        string folder = Path.Combine(Path.GetTempPath(), "snap-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        try
        {
            foreach (string ext in new[] { "jpg", "gif", "png", "tif", "bmp" })
            {
                string path = Path.Combine(folder, "shot." + ext);
                // The click opens a save-file dialog, so it is queued rather than run through Ui,
                // and AnswerFile fills in the path.
                program.Designer.BeginInvoke((Action)(() => toFile.PerformClick()));
                ProgramFixture.AnswerFile(path);
                // The file can be there before the picture in it is written whole.
                ProgramFixture.WaitFor(() => { try { Image.FromFile(path).Dispose(); return true; } catch { return false; } });
                // Image.FromFile keeps the file open until disposed, so the using block is what
                // lets Directory.Delete remove the folder later.
                using (Image image = Image.FromFile(path))
                    Assert.Equal(size, image.Size);
            }
            // After the loop, the model's snapshot settings hold the option's size and quality.
            Assert.Equal(size, program.Ui(() => m.Snapshot.Size));
            Assert.Equal((int)Options.Instance["Snapshot", "Quality"].Value, program.Ui(() => m.Snapshot.Quality));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void SnapshotToClipboardAsksForNoFile()
    {
        program.NewModel();
        var split = Ribbon<RadSplitButtonElement>("snapshot");
        RadMenuItem toClipboard = program.Ui(() => split.Items.OfType<RadMenuItem>().First(i => !(bool)i.Tag));
        program.Ui(() => toClipboard.PerformClick());
        // Picking an item also makes it the split button's default item.
        Assert.Same(toClipboard, program.Ui(() => split.DefaultItem));
        // No visible modal form is open afterwards, so no file name was asked for.
        Assert.DoesNotContain(Application.OpenForms.Cast<Form>().ToList(), f => f.Visible && f.Modal);
    }

    [Fact]
    public void FullScreenAndEscapeBack()
    {
        Model m = program.NewModel();
        // The fullscreen item is clicked only after it becomes enabled.
        ProgramFixture.WaitFor(() => program.Ui(() => ProgramFixture.Field<RadMenuItem>(StatusStrip.Instance, "fullscreen").Enabled));
        program.Ui(() => ProgramFixture.Field<RadMenuItem>(StatusStrip.Instance, "fullscreen").PerformClick());
        Assert.True(program.Ui(() => m.CallBool("View", "FullScreen")));

        // Esc reaches the program as the player's KeyDown signal for the view's window.
        program.Call(m, "FireTell", program.Ui(() => m.Control.Handle), "KeyDown 27");
        // The key signal alone brings the view out of full screen.
        Assert.False(program.Ui(() => m.CallBool("View", "FullScreen")));
    }

    [Fact]
    public void ViewSizeMenuFloatsTheViewAtThatSize()
    {
        Model m = program.NewModel();
        var size = ProgramFixture.Field<RadDropDownButtonElement>(StatusStrip.Instance, "size");
        // Only items whose Tag is a Size are presets; Skip(1).First() takes the second one and
        // throws if there are fewer than two.
        RadMenuItem item = program.Ui(() => size.Items.OfType<RadMenuItem>().Where(i => i.Tag is Size).Skip(1).First());
        program.Ui(() => item.PerformClick());

        // The model's control is a docking ToolWindow, which the size choice floats.
        ToolWindow window = (ToolWindow)m.Control;
        Assert.Equal(DockState.Floating, program.Ui(() => window.DockState));
        // WaitFor holds until the client size matches; the preset is also stored as View/Size and
        // shown checked.
        ProgramFixture.WaitFor(() => program.Ui(() => window.ClientSize) == (Size)item.Tag);
        Assert.Equal((Size)item.Tag, (Size)Options.Instance["View", "Size"].Value);
        Assert.True(program.Ui(() => item.IsChecked));
    }

    [Fact]
    public void SizePresetsAreAddedModifiedDeletedAndReset()
    {
        program.NewModel();
        // The expected list is built from Default, so the test relies on the size list starting at
        // its default.
        var list = (List<Size>)Options.Instance["View", "SizeList"].Default;
        ViewSizeDialog dialog = program.Ui(() => ViewSizeDialog.Instance);
        RadListBox box = ProgramFixture.Field<RadListBox>(dialog, "list");
        try
        {
            // customize_Click shows the dialog modally, so it is queued, and WaitFor holds until
            // the dialog is visible.
            program.Designer.BeginInvoke((Action)(() => program.Call(StatusStrip.Instance, "customize_Click", null, EventArgs.Empty)));
            ProgramFixture.WaitFor(() => dialog.Visible);

            program.Designer.BeginInvoke((Action)(() => program.Call(dialog, "new_Click", null, EventArgs.Empty)));
            // Answer fills in the SizeDialog that new_Click opened and closes it with OK; the new
            // size is added at the end.
            program.Answer<SizeDialog>(DialogResult.OK, d => d.SelectedSize = new Size(123, 45));

            // Modify edits the selected entry, index 0.
            program.Designer.BeginInvoke((Action)(() => { box.SelectedIndex = 0; program.Call(dialog, "modify_Click", null, EventArgs.Empty); }));
            program.Answer<SizeDialog>(DialogResult.OK, d => d.SelectedSize = new Size(111, 22));

            // Delete opens no dialog, so it runs directly; the following Answer closes the preset
            // dialog itself with OK, which commits the working list to the option.
            program.Ui(() => { box.SelectedIndex = 1; program.Call(dialog, "delete_Click", null, EventArgs.Empty); });
            program.Answer<ViewSizeDialog>(DialogResult.OK);

            // Trace with defaults [a, b, c]: the add gives [a, b, c, 123×45], the modify gives
            // [111×22, b, c, 123×45], and deleting index 1 gives [111×22, c, 123×45].
            var expected = new List<Size>(list) { new Size(123, 45) };
            expected[0] = new Size(111, 22);
            expected.RemoveAt(1);
            Assert.Equal(expected, (List<Size>)Options.Instance["View", "SizeList"].Value);
            var size = ProgramFixture.Field<RadDropDownButtonElement>(StatusStrip.Instance, "size");
            // The status strip's size menu shows each preset as width×height.
            Assert.Contains("123×45", program.Ui(() => size.Items.Select(i => i.Text).ToList()));
        }
        finally
        {
            program.Designer.BeginInvoke((Action)(() => program.Call(StatusStrip.Instance, "customize_Click", null, EventArgs.Empty)));
            // reset_Click inside the answer puts the list back to its default, and OK then saves
            // it.
            program.Answer<ViewSizeDialog>(DialogResult.OK, d => program.Call(d, "reset_Click", null, EventArgs.Empty));
        }
        Assert.Equal(list, (List<Size>)Options.Instance["View", "SizeList"].Value);
    }

    [Fact]
    public void SizePresetsKeepEachSizeOnceAndCancelKeepsTheList()
    {
        // Copying the list keeps the baseline fixed while the option changes.
        var before = new List<Size>((List<Size>)Options.Instance["View", "SizeList"].Value);
        ViewSizeDialog dialog = program.Ui(() => ViewSizeDialog.Instance);
        RadListBox box = ProgramFixture.Field<RadListBox>(dialog, "list");
        program.Designer.BeginInvoke((Action)(() => program.Call(StatusStrip.Instance, "customize_Click", null, EventArgs.Empty)));
        ProgramFixture.WaitFor(() => dialog.Visible);

        program.Designer.BeginInvoke((Action)(() => program.Call(dialog, "new_Click", null, EventArgs.Empty)));
        // Adding a size already in the list changes nothing, and turning entry 0 into before[1]
        // changes nothing either; the list needs at least two entries.
        program.Answer<SizeDialog>(DialogResult.OK, d => d.SelectedSize = before[1]);
        program.Designer.BeginInvoke((Action)(() => { box.SelectedIndex = 0; program.Call(dialog, "modify_Click", null, EventArgs.Empty); }));
        program.Answer<SizeDialog>(DialogResult.OK, d => d.SelectedSize = before[1]);
        // SelectedList is the dialog's working list, checked before anything is committed.
        Assert.Equal(before, program.Ui(() => dialog.SelectedList));

        // Delete acts on the current selection, still index 0 from the modify step.
        program.Ui(() => program.Call(dialog, "delete_Click", null, EventArgs.Empty));
        // Cancel throws the deletion away, so the option keeps the original list.
        program.Answer<ViewSizeDialog>(DialogResult.Cancel);
        Assert.Equal(before, (List<Size>)Options.Instance["View", "SizeList"].Value);
    }

    [Fact]
    public void StatusBarShowsTheRenderStatistics()
    {
        Model m = program.NewModel();
        program.Ui(() =>
        {
            // The scene object stays current, and the object named Box is placed in it as the
            // current instance, which the status strip then reports by name.
            Object_ scene = m.Objects.New(), box = m.Objects.New();
            m.Call("Object", box.Index, "Name", "'Box'");
            m.Objects.Current = scene;
            m.Instances.Current = m.Instances.New(box);
            Ribbon<RadToggleButtonElement>("scripts").ToggleState = ToggleState.On;
        });
        try
        {
            // The labels are polled until both the polygon count of 24 and the instance name show.
            ProgramFixture.WaitFor(() => Label("polygons") == "24 " + JallaLin.Resources.Localization.polygons && Label("InstanceCurrent").StartsWith("Box"));
            // The expected texts are built from the same localized resources that the labels use.
            Assert.Equal(JallaLin.Resources.Localization.FPS + " 50.0", Label("fps"));
            Assert.Equal("0 " + JallaLin.Resources.Localization.lights, Label("lights"));
            Assert.Equal(JallaLin.Resources.Localization.Pictures_memory + " 0.0 MiB", Label("picturesMemory"));
            Assert.Equal("EXP: ON", Label("ExperienceMode"));
        }
        finally
        {
            // The scripts toggle is turned off again even when an assert fails.
            program.Ui(() => Ribbon<RadToggleButtonElement>("scripts").ToggleState = ToggleState.Off);
        }
    }
}
