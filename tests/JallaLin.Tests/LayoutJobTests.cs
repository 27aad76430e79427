/*
 * Drives the docking layout through the status strip and the dock manager: it shows hidden tool
 * windows from the status menus, saves a layout file and loads it back, resets to the default
 * layout, and keeps a user list of named layouts. Every UI read and write goes through program.Ui.
 * Handlers that open a modal dialog are posted with BeginInvoke so that the test can go on and
 * answer the dialog with program.Answer. Each test changes shared program state, such as dock
 * states, the options' layout list or temp files, and restores it in a finally block so later
 * tests in the collection start from the same layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaLin;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Xunit;
using StatusStrip = JallaLin.StatusStrip;

/// <summary>
/// Joining the shared "Program" collection makes xUnit run these tests one after another against
/// the single ProgramFixture instance, never in parallel with the other job tests.
/// </summary>
[Collection("Program")]
public class LayoutJobTests
{
    readonly ProgramFixture program;

    public LayoutJobTests(ProgramFixture program)
    {
        this.program = program;
    }

    [Fact]
    public void EachStatusMenuItemFloatsItsHiddenWindowAndHidesItAgain()
    {
        // Gathers the menu items of the three private status-strip drop-downs. Each item's Tag
        // holds the tool window it toggles, which the loop casts back.
        List<RadMenuItem> items = program.Ui(() => new[] { "property_popup", "explorer_popup", "Savetoweb_popup" }
            .SelectMany(menu => ProgramFixture.Field<RadDropDownButtonElement>(StatusStrip.Instance, menu).Items.OfType<RadMenuItem>()).ToList());
        // 26 is the total number of items across the three drop-downs, so adding or removing a
        // tool-window entry changes it.
        Assert.Equal(26, items.Count);
        foreach (RadMenuItem item in items)
        {
            CustomToolWindow window = (CustomToolWindow)item.Tag;
            // Remembered so that the finally block can put the window back in whatever dock state
            // it had before the test.
            DockState old = program.Ui(() => window.DockState);
            try
            {
                // Starting from Hidden makes each click's effect known: the first click floats the
                // window and shows its floating host, and the second click hides it again.
                program.Ui(() => window.DockState = DockState.Hidden);
                program.Ui(() => item.PerformClick());
                Assert.Equal(DockState.Floating, program.Ui(() => window.DockState));
                // The window's Text is the failure message, so a failing assertion names the
                // window.
                Assert.True(program.Ui(() => window.FloatingParent.Visible), window.Text);
                program.Ui(() => item.PerformClick());
                Assert.Equal(DockState.Hidden, program.Ui(() => window.DockState));
            }
            finally
            {
                program.Ui(() => window.DockState = old);
            }
        }
    }

    [Fact]
    public void ASavedLayoutIsLoadedBackAndTheDefaultResetsIt()
    {
        // A GUID in the temp file name keeps repeated runs from reading each other's saved layout.
        string path = Path.Combine(Path.GetTempPath(), "layout16-" + Guid.NewGuid().ToString("N") + ".xml");
        MaterialWindow window = MaterialWindow.Instance;
        try
        {
            // Floating the window with an empty rectangle puts it in a state that differs from the
            // default layout, so the save, the reload and the reset each have a visible effect to
            // check.
            program.Ui(() => window.Float(System.Drawing.Rectangle.Empty));
            program.Ui(() => JallaLin.Dock.Instance.SaveLayout(path));
            // Exactly one line of the saved XML must carry this window's Name, and that line must
            // record the Floating state.
            Assert.Contains("DockState=\"Floating\"", File.ReadAllLines(path).Single(l => l.Contains("Name=\"" + window.Name + "\"")));

            // The window is hidden first, so only the load can bring it back to Floating.
            program.Ui(() => window.DockState = DockState.Hidden);
            program.Ui(() => JallaLin.Dock.Instance.LoadLayout(path));
            Assert.Equal(DockState.Floating, program.Ui(() => window.DockState));
            // Loading also updates the window's menu item check mark, not only its dock state.
            Assert.True(program.Ui(() => window.MenuItem.IsChecked));

            // The status strip's "Default layout" loads the one named in the options.
            program.Ui(() => OptionsForm.defaultlayout_text = Path.Combine(Path.GetDirectoryName(typeof(Designer).Assembly.Location), "Layouts", "Default_layout.xml"));
            // Calls the private click handler directly. The default layout named in the options
            // hides the material window, unchecks its menu item and docks the model window.
            program.Call(StatusStrip.Instance, "default_Click", null, EventArgs.Empty);
            Assert.Equal(DockState.Hidden, program.Ui(() => window.DockState));
            Assert.False(program.Ui(() => window.MenuItem.IsChecked));
            Assert.Equal(DockState.Docked, program.Ui(() => ModelWindow.Instance.DockState));
        }
        finally
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Returns the private "layout" drop-down of the status strip, which lists the stored custom
    /// layouts.
    /// </summary>
    static RadDropDownButtonElement LayoutMenu()
    {
        return ProgramFixture.Field<RadDropDownButtonElement>(StatusStrip.Instance, "layout");
    }

    [Fact]
    public void CustomizedLayoutListIsStoredAndOffersEachLayoutInTheMenu()
    {
        string path = Path.Combine(Path.GetTempPath(), "layout16-" + Guid.NewGuid().ToString("N") + ".xml");
        try
        {
            program.Ui(() => JallaLin.Dock.Instance.SaveLayout(path));
            // Posted with BeginInvoke because the handler shows the LayoutDialog modally. Answer
            // then sets the dialog's list and closes it with OK.
            program.Designer.BeginInvoke((Action)(() => program.Call(StatusStrip.Instance, "customizeLayout_Click", null, EventArgs.Empty)));
            // Entries take the form "path;name", so this entry's name is Mine.
            program.Answer<LayoutDialog>(DialogResult.OK, d => d.SelectedList = new List<string> { path + ";Mine" });

            // After OK, the list is stored unchanged in the options under Layout/List.
            Assert.Equal(new List<string> { path + ";Mine" }, (List<string>)Options.Instance["Layout", "List"].Value);
            RadMenuItem item = program.Ui(() => LayoutMenu().Items.OfType<RadMenuItem>().Single(i => i.Text == "Mine"));
            // The menu item shows the name part as its text and keeps the path part in Tag.
            Assert.Equal(path, item.Tag);

            // Picking it loads that layout.
            program.Ui(() => ColorWindow.Instance.Float(System.Drawing.Rectangle.Empty));
            program.Ui(() => item.PerformClick());
            Assert.NotEqual(DockState.Floating, program.Ui(() => ColorWindow.Instance.DockState));
        }
        finally
        {
            // Empties and saves the layout list so that the stored options don't keep a path to
            // the deleted temp file.
            program.Ui(() => { Options.Instance["Layout", "List"].Value = new List<string>(); Options.Instance.Save(); });
            File.Delete(path);
        }
    }

    [Fact]
    public void LayoutDialogKeepsPathAndNameOfEachEntryAndAddsAPathOnlyOnce()
    {
        LayoutDialog dialog = LayoutDialog.Instance;
        // Seeds two entries. The second name contains a space, which shows that everything after
        // the separator is kept as the name.
        program.Ui(() => dialog.SelectedList = new List<string> { "/a/one.xml;One", "/b/two.xml;Two words" });
        // ShowDialog blocks, so it is posted, and WaitFor polls until the dialog is visible before
        // its handlers are driven.
        program.Designer.BeginInvoke((Action)(() => dialog.ShowDialog()));
        ProgramFixture.WaitFor(() => program.Ui(() => dialog.Visible));
        // The first pass reuses /a/one.xml with a new name and the second adds a new path. The
        // expected list shows that the repeated path is dropped with its original name One kept,
        // and three.xml is appended at the end.
        foreach (string[] entry in new[] { new[] { "/a/one.xml", "Again" }, new[] { "/c/three.xml", "Three" } })
        {
            // new_Click opens a FileNameDialog modally, so it is posted on the dialog's thread and
            // then answered with a path and a name.
            dialog.BeginInvoke((Action)(() => Handler.Run(dialog, "new_Click", null, EventArgs.Empty)));
            program.Answer<FileNameDialog>(DialogResult.OK, d => { d.Filename = entry[0]; d.SelectedName = entry[1]; });
        }
        List<string> list = null;
        // Closing with OK captures the dialog's final list for the comparison.
        program.Answer<LayoutDialog>(DialogResult.OK, d => list = d.SelectedList);
        Assert.Equal(new List<string> { "/a/one.xml;One", "/b/two.xml;Two words", "/c/three.xml;Three" }, list);
    }
}
