/*
 * Drives the Save to Web window: its preview model, its tool and command menus, and Save, which
 * writes a page folder holding the page, its script, the model, images and copied catalogues under
 * a temp folder set as the web path. Each test makes a new model with a current object, shows the
 * window, waits for the preview model, and then acts through private handlers. Handlers that open
 * dialogs are started with BeginInvoke so the test can answer them. WEB is copied beside the
 * runner when it is absent and deleted only by the test that copied it; Dispose hides the window
 * and removes the temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaLin;
using CheckBox = JallaLin.UI.CheckBox;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Xunit;

/// <summary>
/// The Save to Web window's preview and its Save, which writes the page package.
/// The preview's tool, shading, default view and fit view, and the player size.
/// </summary>
[Collection("Program")]
public class WebJobTests : IDisposable
{
    readonly ProgramFixture program;
    /// <summary>
    /// xUnit makes a new class instance for each test, so each test gets its own folder, created in
    /// the constructor and deleted in Dispose.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "jallalin-web-" + Guid.NewGuid().ToString("N"));

    public WebJobTests(ProgramFixture program)
    {
        this.program = program;
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        // Hidden, the window is opened again through its menu handler by the next Show.
        program.Ui(() => SaveToWebWindow.Instance.DockState = DockState.Hidden);
        Directory.Delete(folder, true);
    }

    static readonly EventArgs none = EventArgs.Empty;

    /// <summary>
    /// Under the test runner Application.StartupPath is the runner's folder: the files that ship
    /// beside the exe (such as WEB) are copied there for the try; true when the copy was made.
    /// </summary>
    internal static bool ShipBeside(string relative)
    {
        // An existing target is left as it is, and false tells the caller not to delete it
        // afterwards.
        string target = Path.Combine(Application.StartupPath, relative);
        if (Directory.Exists(target)) return false;
        // The source is the WEB folder beside the program's assembly.
        string source = Path.Combine(Path.GetDirectoryName(typeof(Designer).Assembly.Location), relative);
        // Each subfolder path is rebuilt by swapping the source prefix for the target prefix, for
        // example source\images becomes target\images; folders are made before the files are
        // copied into them.
        foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(target + dir.Substring(source.Length));
        // GetDirectories lists only subfolders, so the root is created here.
        Directory.CreateDirectory(target);
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            File.Copy(file, target + file.Substring(source.Length));
        return true;
    }

    /// <summary>
    /// Shows the window as the status bar's Helpers menu does and waits for its preview player.
    /// </summary>
    SaveToWebWindow Show()
    {
        SaveToWebWindow window = SaveToWebWindow.Instance;
        // Only a hidden window is opened through the menu handler; a shown one goes straight to
        // the Enter handler.
        if (program.Ui(() => window.DockState) == DockState.Hidden)
            program.Call(window, "menuItem_Click", null, none);
        program.Call(window, "SaveToWebWindow_Enter", null, none);
        // WaitFor holds until the preview model exists.
        ProgramFixture.WaitFor(() => program.Ui(() => window.SaveToWebModel != null));
        return window;
    }

    void Begin(object owner, string name)
    {
        // Only methods visible on the instance's own type are searched, so a private handler
        // declared on a base type is not found here, unlike with Handler.Run.
        var method = owner.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // Queued with a null sender, so a handler that shows a modal dialog does not hold the test
        // thread.
        program.Designer.BeginInvoke((Action)(() => method.Invoke(owner, new object[] { null, none })));
    }

    /// <summary>
    /// Save, answered as a user: yes to saving without refreshing when asked, then the file name.
    /// </summary>
    void Save(SaveToWebWindow window)
    {
        Begin(window, "save_Click");
        Form first = null;
        // The first visible modal form decides the path: a form that is not a DialogForm is taken
        // as the question about saving without refreshing and answered Yes; in either case the
        // file dialog then gets page.htm in the temp folder.
        ProgramFixture.WaitFor(() => (first = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal)) != null);
        if (!first.GetType().FullName.Contains("DialogForm"))
            program.AnswerModal(DialogResult.Yes);
        ProgramFixture.AnswerFile(Path.Combine(folder, "page.htm"));
    }

    RadMenuItem MenuItem(SaveToWebWindow window, string menu, string text)
    {
        // Matches the exact display text; First throws if no item has it.
        return program.Ui(() => ProgramFixture.Field<RadDropDownButton>(window, menu).Items.OfType<RadMenuItem>().First(i => i.Text == text));
    }

    Model NewModel()
    {
        Model model = program.NewModel();
        // The preview is made from the current object (the option Refreshing_only_current_Object).
        program.Ui(() => model.Objects.Current = model.Objects.New());
        // Web output goes to this test's temp folder.
        program.Ui(() => program.Designer.PriberixSettings.PathWeb = folder);
        return model;
    }

    [Fact]
    public void RefreshCopiesTheMainViewsCameraIntoThePreview()
    {
        Model model = NewModel();
        SaveToWebWindow window = Show();
        program.Ui(() => model.Cameras.Current.Position = new Vect3(1, 2, 3));
        // Waits until camera 0 shows the new position, so the current camera is taken to be camera
        // 0.
        ProgramFixture.WaitFor(() => program.Ui(() => model.Cameras[0].Position.ToString()) == new Vect3(1, 2, 3).ToString());
        program.Call(window, "refresh_Click", null, none);
        // After refresh, the preview's camera position text equals the main model's.
        Assert.Equal(program.Ui(() => model.CallStr("Camera", "Position")), program.Ui(() => window.SaveToWebModel.CallStr("Camera", "Position")));
    }

    /// <summary>
    /// A catalogue folder picked through the Catalogues button (CatalogueDialog, FileNameDialog)
    /// is copied beside the page and offered in its select box; a file with '#' in its name is
    /// listed in the warning that follows the save.
    /// </summary>
    [Fact]
    public void SaveWithACatalogueCopiesItAndListsItInThePage()
    {
        bool shipped = ShipBeside("WEB");
        string catalogue = Path.Combine(folder, "chairs");
        Directory.CreateDirectory(catalogue);
        // Only the file's presence in the package is checked, so any content does.
        File.WriteAllText(Path.Combine(catalogue, "Chair#1_OBJ.kmo"), "KMO-TEXT 1\n");
        NewModel();
        SaveToWebWindow window = Show();
        try
        {
            // Both the button and new_Click open dialogs, so both are started with Begin and
            // answered from the test thread.
            Begin(window, "CataloguesButton_Click");
            CatalogueDialog dialog = null;
            ProgramFixture.WaitFor(() => (dialog = Application.OpenForms.OfType<CatalogueDialog>().FirstOrDefault(f => f.Visible)) != null);
            Begin(dialog, "new_Click");
            program.Answer<FileNameDialog>(DialogResult.OK, d =>
            {
                // The FileNameDialog takes the catalogue's display name and its folder.
                d.SelectedName = "Chairs";
                d.Filename = catalogue;
            });
            program.Answer<CatalogueDialog>(DialogResult.OK);
            // The Web/Catalogues option stores each entry as folder;name;Objects.
            Assert.Contains(catalogue + ";Chairs;Objects", program.Ui(() => (System.Collections.Generic.List<string>)Options.Instance["Web", "Catalogues"].Value));

            // With CatalogueLabel checked, the saved page offers the catalogues.
            program.Ui(() => ProgramFixture.Field<CheckBox>(window, "CatalogueLabel").Checked = true);
            program.Ui(() =>
            {
                ProgramFixture.Field<Control>(window, "NameBox").Text = "page";
                ProgramFixture.Field<Control>(window, "TitleBox").Text = "Title";
            });
            Save(window);
            // The warning that follows the save is closed with OK.
            program.Answer<WarningForm>(DialogResult.OK);
            string package = Path.Combine(folder, "page");
            // The catalogue is copied under Elements/Objects/<name> inside the package folder
            // named after NameBox.
            Assert.True(File.Exists(Path.Combine(package, "Elements", "Objects", "Chairs", "Chair#1_OBJ.kmo")));
            Assert.Contains(">Chairs</option>", File.ReadAllText(Path.Combine(package, "page.htm")));
        }
        finally
        {
            // Both the dialog's list and the option are emptied, so the catalogue does not carry
            // into later tests.
            program.Ui(() => { CatalogueDialog.Instance.list.Items.Clear(); Options.Instance["Web", "Catalogues"].Value = new System.Collections.Generic.List<string>(); });
            if (shipped) Directory.Delete(Path.Combine(Application.StartupPath, "WEB"), true);
        }
    }

    [Fact]
    public void SaveWritesThePageItsScriptTheAssetsTheModelAndThePreview()
    {
        bool shipped = ShipBeside("WEB");
        NewModel();
        SaveToWebWindow window = Show();
        program.Ui(() =>
        {
            ProgramFixture.Field<Control>(window, "NameBox").Text = "page";
            ProgramFixture.Field<Control>(window, "TitleBox").Text = "Title";
        });
        Save(window);
        string package = Path.Combine(folder, "page");
        string elements = Path.Combine(package, "Elements");
        try
        {
            // The files are named after the title (which Get_name_from_Object may take from the
            // current object) and the attribute text of the options.
            string name = program.Ui(() => ProgramFixture.Field<Control>(window, "TitleBox").Text + OptionsForm.attributeBox_text);
            string title = Path.Combine(elements, name);
            // The picture is waited for before the other files are checked.
            ProgramFixture.WaitFor(() => File.Exists(title + ".jpg"));
            Assert.True(File.Exists(Path.Combine(package, "page.htm")));
            // The page refers to its script through a relative ./Elements path.
            Assert.Contains("src=\"./Elements/" + name + ".js\"", File.ReadAllText(Path.Combine(package, "page.htm")));
            Assert.True(File.Exists(title + ".js"));
            Assert.StartsWith("KMO-TEXT", File.ReadAllText(title + ".kmo"));
            Assert.True(File.Exists(Path.Combine(elements, "Priberix3DPlayer.js")));
            Assert.True(File.Exists(Path.Combine(elements, "style.css")));
            // Every file in WEB/images is copied, so the two counts must match.
            Assert.Equal(Directory.GetFiles(Path.Combine(Application.StartupPath, "WEB", "images")).Length, Directory.GetFiles(Path.Combine(elements, "images")).Length);
        }
        finally
        {
            if (shipped) Directory.Delete(Path.Combine(Application.StartupPath, "WEB"), true);
        }
    }

    [Fact]
    public void ToolAndShadingPickedInThePreviewMenusReachOnlyThePreview()
    {
        Model model = NewModel();
        SaveToWebWindow window = Show();
        // The main tool is read first, to show later that the preview menus leave it unchanged.
        string mainTool = program.Ui(() => model.CallStr("Tool", "GetCurrent"));
        RadMenuItem pan = MenuItem(window, "dropdownTools", "Camera Pan");
        RadMenuItem textured = MenuItem(window, "dropdownCommands", JallaLin.Resources.Localization.Textured_Shading_title);
        program.Ui(() => { pan.PerformClick(); textured.PerformClick(); });
        // The tool name can come back in single quotes, which Trim removes.
        Assert.Equal("CameraPan", program.Ui(() => window.SaveToWebModel.CallStr("Tool", "GetCurrent")).Trim('\''));
        Assert.Equal("Textured", program.Ui(() => window.SaveToWebModel.CallStr("Renderer", "Shading")));
        Assert.Equal(mainTool, program.Ui(() => model.CallStr("Tool", "GetCurrent")));
        // Only the picked tool is shown checked.
        Assert.Equal(new[] { pan }, program.Ui(() => ProgramFixture.Field<RadDropDownButton>(window, "dropdownTools").Items.OfType<RadMenuItem>().Where(i => i.IsChecked).ToArray()));
    }

    [Fact]
    public void DefaultViewAndFitViewMoveThePreviewsCamera()
    {
        NewModel();
        SaveToWebWindow window = Show();
        program.Ui(() => window.SaveToWebModel.Cameras[0].Position = new Vect3(1, 2, 3));
        program.Ui(() => MenuItem(window, "dropdownCommands", JallaLin.Resources.Localization.Camera_default_view).PerformClick());
        // The default view puts the preview camera at 0,0,1000, both as the script reports it and
        // on the camera object.
        Assert.Equal("0,0,1000", program.Ui(() => window.SaveToWebModel.CallStr("Camera", "Position")));
        Assert.Equal("0,0,1000", program.Ui(() => window.SaveToWebModel.Cameras[0].Position.ToString()));
        // Fit view is checked only through the camera's version, which must rise; the position it
        // picks is not compared.
        int version = program.Ui(() => window.SaveToWebModel.Cameras[0].GetVersion());
        program.Ui(() => MenuItem(window, "dropdownCommands", "Fit View To Scene").PerformClick());
        Assert.True(program.Ui(() => window.SaveToWebModel.Cameras[0].GetVersion()) > version);
    }

    /// <summary>
    /// The Web page settings: the player size typed in shapes the preview (fitted inside its
    /// panel, also after a reload) and the saved player, with the default tool and shading.
    /// </summary>
    [Fact]
    public void ThePlayerSizeAndDefaultsReachThePreviewAndTheSavedPage()
    {
        bool shipped = ShipBeside("WEB");
        Model model = NewModel();
        SaveToWebWindow window = Show();
        Control label = ProgramFixture.Field<Control>(window, "SaveToWebModelLabel");
        // The panel height is read before any change, as the reference the label's size is
        // compared against.
        int height = program.Ui(() => ProgramFixture.Field<Control>(window, "middle").Height);
        try
        {
            // OnClick on the PlayerSize radio button selects a custom player size before the boxes
            // are typed into.
            program.Call(ProgramFixture.Field<RadRadioButton>(window, "PlayerSize"), "OnClick", none);
            UserSteps.Type(program, ProgramFixture.Field<JallaLin.UI.IntegerEditBox>(window, "WidthBox"), "800");
            UserSteps.Type(program, ProgramFixture.Field<JallaLin.UI.IntegerEditBox>(window, "HeightBox"), "1600");
            // Worked number: an 800×1600 player is taller than wide, so the preview takes the full
            // panel height h and a width of h*800/1600 in integer division; h = 401 gives 200×401.
            Assert.Equal(new System.Drawing.Size(height * 800 / 1600, height), program.Ui(() => label.Size));

            // A refresh after an edit reloads the preview at the same size.
            program.Ui(() => model.Objects.Current.Name = "Edited");
            program.Call(window, "refresh_Click", null, none);
            // WaitFor holds until the window's ModelActiveVersion equals the edited model's
            // version, so the reload has happened.
            ProgramFixture.WaitFor(() => program.Ui(() => ProgramFixture.Field<int>(window, "ModelActiveVersion") == model.GetVersion()));
            Assert.Equal(new System.Drawing.Size(height * 800 / 1600, height), program.Ui(() => label.Size));

            program.Ui(() =>
            {
                // The default tool Pan and shading Wireframe show up in the saved script as
                // CameraPan(); and render_Wireframe();.
                ProgramFixture.Field<Control>(window, "DefaultToolBox").Text = "Pan";
                ProgramFixture.Field<Control>(window, "DefaultShadingBox").Text = "Wireframe";
                ProgramFixture.Field<Control>(window, "NameBox").Text = "page";
                ProgramFixture.Field<Control>(window, "TitleBox").Text = "Title";
            });
            Save(window);
            string package = Path.Combine(folder, "page");
            // The page creates the player at the typed size, 800 by 1600.
            Assert.Contains("CreatePriberix3DPlayer(\"PriberixPlayer\",800,1600,", File.ReadAllText(Path.Combine(package, "page.htm")));
            string script = File.ReadAllText(Path.Combine(package, "Elements", "Title" + OptionsForm.attributeBox_text + ".js"));
            Assert.Contains("CameraPan();", script);
            Assert.Contains("render_Wireframe();", script);
        }
        finally
        {
            if (shipped) Directory.Delete(Path.Combine(Application.StartupPath, "WEB"), true);
        }
    }
}
