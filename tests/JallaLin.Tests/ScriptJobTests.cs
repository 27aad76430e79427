using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaLin;
using JallaLin.UI;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Xunit;

/// <summary>
/// The scripts palette, the script editor, experiencing mode, event scripts and the
/// snippet library.
/// </summary>
[Collection("Program")]
public class ScriptJobTests : IDisposable
{
    readonly ProgramFixture program;

    public ScriptJobTests(ProgramFixture program)
    {
        this.program = program;
    }

    static readonly EventArgs none = EventArgs.Empty;

    /// <summary>
    /// The palette and the editor are shown by the tests as the user shows them (the status bar's
    /// menu), and hidden again after each test.
    /// </summary>
    public void Dispose()
    {
        program.Ui(() =>
        {
            ScriptsPalette.Instance.DockState = DockState.Hidden;
            ScriptsWindow.Instance.DockState = DockState.Hidden;
        });
    }

    /// <summary>
    /// Starts a private handler on the UI thread without waiting, for handlers that open a dialog.
    /// </summary>
    void Begin(object owner, string name)
    {
        System.Reflection.MethodInfo method = null;
        for (Type type = owner.GetType(); method == null; type = type.BaseType)
            method = type.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 2);
        program.Designer.BeginInvoke((Action)(() => method.Invoke(owner, new object[] { null, none })));
    }

    /// <summary>
    /// Opens the current script in the editor (the palette's Edit), types the code and leaves the
    /// box.
    /// </summary>
    void Type(string code)
    {
        program.Call(ScriptsPalette.Instance, "edit_Click", null, none);
        Assert.NotEqual(DockState.Hidden, program.Ui(() => ScriptsWindow.Instance.DockState));
        // The editor shows the new script once the model's events are polled.
        ProgramFixture.WaitFor(() => program.Ui(() => ScriptsWindow.Instance.boxCode.Enabled));
        program.Ui(() => ScriptsWindow.Instance.boxCode.Text = code);
        program.Call(ScriptsWindow.Instance, "boxCode_LostFocus", null, none);
    }

    Script NewScript(Model model)
    {
        if (program.Ui(() => ScriptsPalette.Instance.DockState) == DockState.Hidden)
            program.Call(ScriptsPalette.Instance, "menuItem_Click", null, none);
        program.Call(ScriptsPalette.Instance, "new_Click", null, none);
        return program.Ui(() => model.Scripts.Current);
    }

    [Fact]
    public void PaletteMakesCopiesRenamesDeletesAndCleansScripts()
    {
        Model model = program.NewModel();
        ScriptsPalette palette = ScriptsPalette.Instance;
        NewScript(model);
        program.Call(palette, "copy_Click", null, none);
        Assert.Equal(2, program.Ui(() => model.CallInt("Script", "GetCount")));

        Begin(palette, "rename_Click");
        program.Answer<NameDialog>(DialogResult.OK, d => d.SelectedName = "Greeting");
        Assert.Equal("Greeting", program.Ui(() => model.CallStr("Script", model.Scripts.Current.Index, "Name")));

        program.Call(palette, "delete_Click", null, none);
        Assert.Equal(1, program.Ui(() => model.CallInt("Script", "GetCount")));
        program.Call(palette, "clean_Click", null, none);
        Assert.Equal(0, program.Ui(() => model.CallInt("Script", "GetCount")));
    }

    /// <summary>
    /// Right-clicks a row of a palette's list with the mouse's own events, and waits for the
    /// row's menu to open.
    /// </summary>
    internal static ToolStripDropDown RightClick(ProgramFixture program, object palette, int row)
    {
        PaletteListBox list = ProgramFixture.Field<PaletteListBox>(palette, "list");
        program.Ui(() =>
        {
            ListBox rows = list.Controls.OfType<ListBox>().Single();
            System.Drawing.Rectangle r = rows.GetItemRectangle(row);
            UserSteps.Mouse(rows, new MouseEventArgs(MouseButtons.Right, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0), "OnMouseDown", "OnMouseUp");
        });
        ToolStripDropDown menu = null;
        ProgramFixture.WaitFor(() => (menu = program.Ui(() => ProgramFixture.Field<ToolStripDropDown>(list.ItemMenu.DropDown, "Shown"))) != null, 5000);
        return menu;
    }

    /// <summary>Clicks an item of an open menu without waiting, as it may open a dialog.</summary>
    void Click(ToolStripDropDown menu, string text)
    {
        program.Designer.BeginInvoke((Action)(() => menu.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick()));
    }

    [Fact]
    public void ListRowsMenuRunsAndRenamesTheRightClickedScript()
    {
        Model model = UserSteps.OpenScene(program, "@Script\nName=Hello\n@Script\nName=Bye\n");
        ScriptsPalette palette = ScriptsPalette.Instance;
        UserSteps.ShowFromMenu(program, palette);
        ProgramFixture.WaitFor(() => program.Ui(() => ProgramFixture.Field<PaletteListBox>(palette, "list").Items.Count == 2));
        ToolStripDropDown menu = RightClick(program, palette, 1);
        Click(menu, "Run");
        ProgramFixture.WaitFor(() => program.Ui(() => !menu.Visible));
        Assert.Equal(1, program.Ui(() => model.Scripts.Current.Index));

        Click(RightClick(program, palette, 0), JallaLin.Resources.Localization.Rename);
        program.Answer<NameDialog>(DialogResult.OK, d => d.SelectedName = "Greeting");
        Assert.Equal("Greeting", program.Ui(() => model.CallStr("Script", 0, "Name")));
        Assert.Equal("Bye", program.Ui(() => model.CallStr("Script", 1, "Name")));
    }

    [Fact]
    public void EditorStoresTheTypedCodeInTheScript()
    {
        Model model = program.NewModel();
        NewScript(model);
        Type("Say 'hi' now");
        Assert.Equal("Say 'hi' now", program.Ui(() => model.CallStr("Script", 0, "Code")));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal("", program.Ui(() => model.CallStr("Script", 0, "Code")));
    }

    /// <summary>
    /// The editor's Export and Import write and read back a Parameters/Script file.
    /// </summary>
    [Theory]
    [InlineData("Say 'hi' now")]
    [InlineData("player.Do(\"Camera Perspective 1\");")]
    [InlineData("")]
    public void EditorExportThenImportGivesTheSameCode(string code)
    {
        Model model = program.NewModel();
        NewScript(model);
        string folder = Path.Combine(Path.GetTempPath(), "jallalin-script-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string file = Path.Combine(folder, "script.xml");
        program.Ui(() => program.Designer.PriberixSettings.Path = folder);
        try
        {
            Type(code);
            Begin(ScriptsWindow.Instance, "export_Click");
            ProgramFixture.AnswerFile(file);
            Type("other");
            Begin(ScriptsWindow.Instance, "import_Click");
            ProgramFixture.AnswerFile(file);
            Assert.Equal(code, program.Ui(() => model.CallStr("Script", 0, "Code")));
            Assert.Equal(code, program.Ui(() => ScriptsWindow.Instance.boxCode.Text));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void ExperiencingShowsOnAndOffAndRestoresTheLastTool()
    {
        Model model = program.NewModel();
        var toggle = ProgramFixture.Field<RadToggleButtonElement>(RibbonBar.Instance, "scripts");
        program.Ui(() => RibbonBar.Instance.LastToolSelected = Tools.CameraWalk);
        program.Ui(() => toggle.ToggleState = ToggleState.On);
        Assert.True(program.Ui(() => model.CallBool("ToolsPreferences", "Experiencing")));
        Assert.Equal("EXP: ON", program.Ui(() => JallaLin.StatusStrip.Instance.ExperienceMode.Text));

        program.Ui(() => toggle.ToggleState = ToggleState.Off);
        Assert.False(program.Ui(() => model.CallBool("ToolsPreferences", "Experiencing")));
        Assert.Equal("EXP: OFF", program.Ui(() => JallaLin.StatusStrip.Instance.ExperienceMode.Text));
        Assert.Equal(Tools.CameraWalk, program.Ui(() => model.Tool.Current));
    }

    [Fact]
    public void ModelBehaviourSetsEventScriptsAndTooltip()
    {
        Model model = program.NewModel();
        Script script = NewScript(model);
        ModelInfoWindow window = ModelInfoWindow.Instance;
        var click = ProgramFixture.Field<DropComboBox<Script>>(window, "ClickBox");
        program.Ui(() => click.SelectedElement = script);
        Assert.Equal(0, program.Ui(() => model.CallIndex("Model", "OnClickScript")));
        program.Ui(() => click.Text = "");
        Assert.Equal(-1, program.Ui(() => model.CallIndex("Model", "OnClickScript")));

        program.Ui(() => ProgramFixture.Field<Control>(window, "tooltipbox").Text = "A tip");
        Assert.Equal("A tip", program.Ui(() => model.CallStr("Model", "Tooltip")));
    }

    [Fact]
    public void InstanceBehaviourSetsEventScriptsAndTooltip()
    {
        Model model = program.NewModel();
        Script script = NewScript(model);
        int index = program.Ui(() =>
        {
            Object_ scene = model.Objects.New(), part = model.Objects.New();
            model.Objects.Current = scene;
            Instance instance = model.Instances.New(part);
            model.Instances.Current = instance;
            return instance.Index;
        });
        InstanceWindow window = InstanceWindow.Instance;
        var refresh = ProgramFixture.Field<DropComboBox<Script>>(window, "OnRefreshBox");
        program.Ui(() => refresh.SelectedElement = script);
        Assert.Equal(0, program.Ui(() => model.CallIndex("Instance", index, "OnActionRefreshScript")));

        program.Ui(() => ProgramFixture.Field<Control>(window, "tooltipbox").Text = "Open me");
        Assert.Equal("Open me", program.Ui(() => model.CallStr("Instance", index, "Tooltip")));
    }

    /// <summary>
    /// The snippets button opens the library read from default_snippets.xml; a snippet is
    /// inserted into the editor, a new snippet and a new folder are made, and closing writes
    /// Resources/custom_snippets.xml beside the exe, which the next opening reads back.
    /// </summary>
    [Fact]
    public void SnippetLibraryInsertsMakesAndKeepsSnippets()
    {
        Model model = program.NewModel();
        NewScript(model);
        Type("");
        WithDefaultSnippets(custom =>
        {
            SnippetsForm form = OpenSnippets();
            RadTreeNode camera = program.Ui(() => form.tree.Nodes[0].Nodes[0]);
            Assert.Equal("Camera", program.Ui(() => camera.Text));
            program.Ui(() => form.tree.SelectedNode = camera.Nodes[0]);
            program.Call(form, "insert_Click", null, none);
            ProgramFixture.WaitFor(() => program.Ui(() => model.CallStr("Script", 0, "Code")) == "player.Do(\"Camera Perspective 1\");\r\n", 5000);

            Begin(form, "NewSnippet_Click");
            EditorForm editor = OpenEditor();
            const string fitCode = "if (a < b || c) player.Do(\"Camera FitViewToScene\");";
            editor.Invoke((Action)(() =>
            {
                ProgramFixture.Field<RadTextBox>(editor, "Namebox").Text = "Fit";
                ProgramFixture.Field<RadTextBox>(editor, "Descriptionbox").Text = "Fits the view";
                ProgramFixture.Field<RadTextBox>(editor, "CodeBox").Text = fitCode;
                ProgramFixture.Field<RadButton>(editor, "OK").PerformClick();
            }));
            ProgramFixture.WaitFor(() => !editor.Visible);
            program.Ui(() => form.tree.SelectedNode = form.tree.Nodes[0]);
            program.Call(form, "NewFolder_Click", null, none);
            program.Ui(() => form.Close());
            Assert.True(File.Exists(custom));

            form = OpenSnippets();
            string[] top = program.Ui(() => form.tree.Nodes[0].Nodes.Cast<RadTreeNode>().Select(n => n.Text).ToArray());
            Assert.Equal(new[] { "Camera", "View", "Untitled" }, top);
            // The new snippet was made beside the selected one, in its folder.
            RadTreeNode fit = program.Ui(() => form.tree.Nodes[0].Nodes[0].Nodes[2]);
            Assert.Equal("Fit", program.Ui(() => fit.Text));
            Assert.Equal("Fits the view", program.Ui(() => fit.ToolTipText));
            // Its code, with a '<' and a '|', is inserted whole.
            program.Ui(() => form.tree.SelectedNode = fit);
            program.Call(form, "insert_Click", null, none);
            ProgramFixture.WaitFor(() => program.Ui(() => model.CallStr("Script", 0, "Code")).Contains(fitCode), 5000);
            program.Ui(() => form.Close());
        });
    }

    /// <summary>
    /// A snippet and a folder are renamed in the tree as the user types over the name, a snippet
    /// and a folder are deleted, and the next opening reads the changes back from the custom file.
    /// The folder's new name starts with a digit, which is no XML element name as it stands.
    /// </summary>
    [Fact]
    public void SnippetLibraryRenamesDeletesAndKeepsTheChanges()
    {
        WithDefaultSnippets(custom =>
        {
            SnippetsForm form = OpenSnippets();
            RadTreeNode camera = program.Ui(() => form.tree.Nodes[0].Nodes[0]);
            Rename(form, program.Ui(() => camera.Nodes[0]), "Perspective on");
            Rename(form, camera, "3D views");
            program.Ui(() => form.tree.SelectedNode = camera.Nodes[1]);
            program.Call(form, "Delete_Click", null, none);
            program.Ui(() => form.tree.SelectedNode = form.tree.Nodes[0].Nodes[1]);
            program.Call(form, "Delete_Click", null, none);
            program.Ui(() => form.Close());

            form = OpenSnippets();
            Assert.Equal(new[] { "3D views" }, program.Ui(() => form.tree.Nodes[0].Nodes.Select(n => n.Text).ToArray()));
            RadTreeNode snippet = program.Ui(() => form.tree.Nodes[0].Nodes[0].Nodes.Single());
            Assert.Equal("Perspective on", program.Ui(() => snippet.Text));
            Assert.Equal("Turns the camera perspective on", program.Ui(() => snippet.ToolTipText));
            program.Ui(() => form.Close());
        });
    }

    /// <summary>
    /// A custom file that is no XML (one an older version wrote with a folder named "3D") is
    /// reported and removed, and the next opening shows the defaults.
    /// </summary>
    [Fact]
    public void SnippetLibraryDropsAnUnreadableCustomFile()
    {
        WithDefaultSnippets(custom =>
        {
            File.WriteAllText(custom, "<Snippets_Index>\n<3D>||</3D>\n</Snippets_Index>\n");
            Begin(ScriptsWindow.Instance, "snippetsButton_Click");
            program.AnswerModal(DialogResult.OK);
            Assert.False(File.Exists(custom));
            ProgramFixture.WaitShown(program.Ui(() => SnippetsForm.Instance));
            program.Ui(() => SnippetsForm.Instance.Close());
            SnippetsForm form = OpenSnippets();
            Assert.Equal("Camera", program.Ui(() => form.tree.Nodes[0].Nodes[0].Text));
            program.Ui(() => form.Close());
        });
    }

    /// <summary>
    /// A snippet with no code part can't be written back on closing: the custom file is kept as it
    /// was, not cut short.
    /// </summary>
    [Fact]
    public void SnippetLibraryKeepsItsFileWhenTheTreeCannotBeWritten()
    {
        WithDefaultSnippets(custom =>
        {
            const string text = "<Snippets_Index>\n<Mine>\n<member>Hello|Says hello</member>\n</Mine>\n</Snippets_Index>\n";
            File.WriteAllText(custom, text);
            SnippetsForm form = OpenSnippets();
            Assert.Equal("Hello", program.Ui(() => form.tree.Nodes[0].Nodes[0].Nodes[0].Text));
            program.Ui(() => form.Close());
            File.Delete(custom + ".tmp");
            Assert.Equal(text, File.ReadAllText(custom));
        });
    }

    /// <summary>
    /// The snippet editor's Export writes the snippet's name and code; Import in the editor of a
    /// new snippet reads them back, and OK adds the same snippet to the tree.
    /// </summary>
    [Fact]
    public void SnippetExportThenImportGivesTheSameSnippet()
    {
        string folder = Path.Combine(Path.GetTempPath(), "jallalin-snippet-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string file = Path.Combine(folder, "snippet.xml");
        WithDefaultSnippets(custom =>
        {
            try
            {
                SnippetsForm form = OpenSnippets();
                RadTreeNode view = program.Ui(() => form.tree.Nodes[0].Nodes[1]);
                program.Ui(() => form.tree.SelectedNode = view.Nodes[0]);
                Begin(form, "edit_Click");
                EditorForm editor = OpenEditor();
                Begin(editor, "export_Click");
                ProgramFixture.AnswerFile(file);
                editor.Invoke((Action)(() => ProgramFixture.Field<RadButton>(editor, "Cancel").PerformClick()));
                ProgramFixture.WaitFor(() => !editor.Visible);

                Begin(form, "NewSnippet_Click");
                editor = OpenEditor();
                Begin(editor, "import_Click");
                ProgramFixture.AnswerFile(file);
                editor.Invoke((Action)(() => ProgramFixture.Field<RadButton>(editor, "OK").PerformClick()));
                ProgramFixture.WaitFor(() => !editor.Visible);
                string[] texts = program.Ui(() => view.Nodes.Select(n => n.Text).ToArray());
                Assert.Equal(new[] { "No selection", "No selection" }, texts);
                Assert.Equal("player.Do(\"View SelectionStyle None\");", program.Ui(() => form.CodeBox.Text));
                program.Ui(() => form.Close());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        });
    }

    /// <summary>
    /// Runs a snippet library try with the shipped defaults and no custom file. Under the test
    /// runner StartupPath is the runner's folder: the defaults are put there for the try, as they
    /// are beside the exe, and the custom file the program keeps there is removed after it.
    /// </summary>
    void WithDefaultSnippets(Action<string> body)
    {
        string resources = Path.Combine(Application.StartupPath, "Resources");
        string custom = Path.Combine(resources, "custom_snippets.xml"), defaults = Path.Combine(resources, "default_snippets.xml");
        bool made = !Directory.Exists(resources);
        Directory.CreateDirectory(resources);
        File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Designer).Assembly.Location), "Resources", "default_snippets.xml"), defaults, true);
        File.Delete(custom);
        try
        {
            body(custom);
        }
        finally
        {
            File.Delete(custom);
            if (made) Directory.Delete(resources, true);
        }
    }

    /// <summary>
    /// The open snippet editor, once it is shown (its Shown sets the theme): its fields are
    /// filled at Load, before that.
    /// </summary>
    static EditorForm OpenEditor()
    {
        EditorForm editor = null;
        ProgramFixture.WaitFor(() => (editor = Application.OpenForms.OfType<EditorForm>().FirstOrDefault(f => f.Visible && f.ThemeName == "Dialog")) != null);
        return editor;
    }

    /// <summary>
    /// The Rename button puts the node's name into an edit box; the name is typed there and the
    /// edit is ended as Enter ends it.
    /// </summary>
    void Rename(SnippetsForm form, RadTreeNode node, string name)
    {
        program.Ui(() => form.tree.SelectedNode = node);
        program.Call(form, "rename_Click", null, none);
        program.Ui(() =>
        {
            var view = form.tree.Controls.OfType<System.Windows.Forms.TreeView>().Single();
            view.Controls.OfType<System.Windows.Forms.TextBox>().Single(b => b.Visible).Text = name;
            view.SelectedNode.EndEdit(false);
        });
    }

    SnippetsForm OpenSnippets()
    {
        program.Call(ScriptsWindow.Instance, "snippetsButton_Click", null, none);
        SnippetsForm form = program.Ui(() => SnippetsForm.Instance);
        ProgramFixture.WaitFor(() => program.Ui(() => form.Visible));
        return form;
    }
}
