/*
 * Exercises the program's file commands end to end: new, open from the chooser, from a path or
 * from the recent list, add, save, save as, close and exit. Handlers are queued on the designer's
 * UI thread with BeginInvoke. That leaves the test thread free to answer the modal dialogs they
 * raise, such as file choosers, save prompts and password prompts, and then to wait for
 * Model.Active to change. A save prompt is answered only when the model was already changed, which
 * is read on the UI thread before the command starts. Each test writes into its own temporary
 * folder, and Dispose closes whatever model is left.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JallaLin;
using Telerik.WinControls.UI;
using Xunit;

/// <summary>
/// Tests of one xUnit collection run one at a time, so the single running program and its one
/// active model are never driven by two tests at once.
/// </summary>
[Collection("Program")]
public class FileJobTests : IDisposable
{
    readonly ProgramFixture program;
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets a fresh folder, named with a
    /// GUID in its compact form.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "jl-file-" + Guid.NewGuid().ToString("N"));

    public FileJobTests(ProgramFixture program)
    {
        this.program = program;
        Directory.CreateDirectory(folder);
    }

    /// <summary>
    /// Closes the model the test leaves open, as its document tab's close does, so that the next
    /// test starts without a save prompt.
    /// </summary>
    public void Dispose()
    {
        CloseActive(program);
    }

    internal static void CloseActive(ProgramFixture program)
    {
        Model model = Model.Active;
        if (model == null)
            return;
        // The changed state is read before the close is queued, because once the window closes the
        // model is gone. That answer also decides whether a prompt has to be answered.
        bool modified = program.Ui(() => model.GetModified());
        // Queued rather than run through program.Ui, since the close can stop in a modal prompt
        // and would then hold the test thread that has to answer it.
        program.Designer.BeginInvoke((Action)(() => JallaLin.Dock.Instance.CloseWindow((ModelToolWindow)model.Control)));
        // Ignore lets the changed model close without writing it.
        if (modified)
            program.Answer<CloseModelDialog>(DialogResult.Ignore);
        // Returns only once no model is active, so the next step never meets the closing one.
        ProgramFixture.WaitFor(() => Model.Active == null);
    }

    /// <summary>The ribbon's New, answering the save prompt of a changed model.</summary>
    internal static Model New(ProgramFixture program)
    {
        // The old model serves twice: Opened compares against it later, and it is asked beforehand
        // whether its changes will raise the prompt.
        Model old = Model.Active;
        bool modified = old != null && program.Ui(() => old.GetModified());
        // The two trailing arguments fill the handler's sender and event arguments. Begin receives
        // them as the array { null, EventArgs.Empty }, and that count of 2 is what picks the
        // handler.
        Begin(program, RibbonBar.Instance, "new_Click", null, EventArgs.Empty);
        if (modified)
            program.Answer<CloseModelDialog>(DialogResult.Ignore);
        return Opened(old);
    }

    /// <summary>A scene in the player's text format, with one object named box.</summary>
    internal static string Scene(string title)
    {
        // The text is a header line followed by sections opened by '@' lines, each holding
        // Key=Value lines. The title is pasted in as it is, so a title holding a newline would
        // start a line of its own.
        return "KMO-TEXT 1\n@Model\nMetadata.Title=" + title + "\nMetadata.Date=01/01/2026\n@Material\nName=Red\n@Object\nName=box\n";
    }

    string Write(string name, string text)
    {
        // Any file of that name in the test's folder is overwritten; the full path is returned for
        // opening or asserting.
        string path = Path.Combine(folder, name);
        File.WriteAllText(path, text);
        return path;
    }

    /// <summary>Runs a private handler on the UI thread without waiting, so its dialogs can be answered.</summary>
    internal static void Begin(ProgramFixture program, object owner, string name, params object[] args)
    {
        MethodInfo method = null;
        // Walks from the owner's own class up to object, because asking for NonPublic members
        // never yields the private methods a base class declares; DeclaredOnly keeps each step to
        // one class. The first method with that name and as many parameters as arguments wins,
        // with no check on their types.
        for (Type type = owner.GetType(); method == null && type != null; type = type.BaseType)
            method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        // Queued, not invoked: the test thread returns at once and can answer the dialogs the
        // handler opens while it is still running.
        program.Designer.BeginInvoke((Action)(() => method.Invoke(owner, args)));
    }

    /// <summary>Waits until a model other than old is the active one.</summary>
    internal static Model Opened(Model old)
    {
        // With old null this waits for any model at all, as after a close.
        ProgramFixture.WaitFor(() => Model.Active != null && Model.Active != old);
        Thread.Sleep(300);
        return Model.Active;
    }

    /// <summary>Opens a file as the ribbon does, through Model.OpenPath, answering the save prompt.</summary>
    internal static Model Open(ProgramFixture program, string path)
    {
        Model old = Model.Active;
        bool modified = old != null && program.Ui(() => old.GetModified());
        // Queued like the ribbon handlers, since OpenPath may raise the save prompt and, for a
        // locked file, the password prompt.
        program.Designer.BeginInvoke((Action)(() => Model.OpenPath(path)));
        if (modified)
            program.Answer<CloseModelDialog>(DialogResult.Ignore);
        return Opened(old);
    }

    static string[] Recent()
    {
        // Each entry's tooltip holds its full path, and entries that are not menu items are
        // skipped. The first item is the most recently used, as the open test expects.
        return RibbonBar.Instance.StartMenuRightColumnItems.OfType<RadMenuItem>().Select(i => i.ToolTipText).ToArray();
    }

    [Fact]
    public void NewMakesAnEmptyActiveModel()
    {
        Model model = program.NewModel();
        Assert.Equal(0, program.Ui(() => model.Instances.Count));
    }

    [Fact]
    public void OpenLoadsTheChosenFileAndListsItAsRecent()
    {
        // The .kmo_b64 form is the scene's UTF-8 text written as Base64, so this load goes through
        // the decoding as well as the text reader.
        string path = Write("scene.kmo_b64", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Scene("From b64"))));
        // A model is made first so Opened has one to tell the loaded model apart from, and so it
        // is known beforehand whether a save prompt will come.
        Model old = New(program);
        bool modified = program.Ui(() => old.GetModified());
        Begin(program, RibbonBar.Instance, "open_Click", null, EventArgs.Empty);
        // The file is chosen before any save prompt is answered, the order in which this test
        // expects the two dialogs.
        ProgramFixture.AnswerFile(path);
        if (modified)
            program.Answer<CloseModelDialog>(DialogResult.Ignore);
        Model model = Opened(old);

        Assert.Equal(path, model.Path);
        Assert.Equal("box", program.Ui(() => model.CallStr("Object", 0, "Name")));
        Assert.Equal("From b64", program.Ui(() => model.GetMetadata(MetadataType.Title)));
        // Opening puts the path at the head of the recent list.
        Assert.Equal(path, program.Ui(() => Recent()[0]));
    }

    [Fact]
    public void OpenAsksThePasswordAgainUntilItIsRightOrCancelled()
    {
        // "pw1" under the player's password hash.
        string path = Write("locked.kmo", "KMO-TEXT 1\n@Model\nOwnerPasswordHash=72fd1346ee792f97\n@Object\nName=secret\n");
        string warning = null;
        // The warning label is read before typing, so each call records what the dialog showed as
        // it opened.
        Action<PasswordDialog, string> type = (dialog, password) =>
        {
            warning = ProgramFixture.Field<JallaLin.UI.TextLabel>(dialog, "wrongpasswordLabel").Text;
            ProgramFixture.Field<JallaLin.UI.TextBox>(dialog, "password").Text = password;
            ProgramFixture.Field<RadButton>(dialog, "ok").PerformClick();
        };

        // With no model left open, OpenPath raises no save prompt and Opened(null) can wait for
        // any model.
        CloseActive(program);
        program.Designer.BeginInvoke((Action)(() => Model.OpenPath(path)));
        program.Answer<PasswordDialog>(DialogResult.OK, d => type(d, "wrong"));
        // The first dialog shows no warning; a null and an empty label both count as none.
        Assert.Equal("", warning ?? "");
        // The dialog opens again after the wrong password. This time the right one is given, and
        // the warning recorded is the one the reopened dialog showed.
        program.Answer<PasswordDialog>(DialogResult.OK, d => type(d, "pw1"));
        Assert.Equal(JallaLin.Resources.Localization.Wrong_password, warning);
        Model model = Opened(null);
        Assert.Equal("secret", program.Ui(() => model.CallStr("Object", 0, "Name")));

        // Cancelling the prompt leaves no model open, and the program goes on.
        CloseActive(program);
        program.Designer.BeginInvoke((Action)(() => Model.OpenPath(path)));
        // Cancel is both the result the dialog is expected to end with and the button clicked
        // inside the answer.
        program.Answer<PasswordDialog>(DialogResult.Cancel, d => ProgramFixture.Field<RadButton>(d, "cancel").PerformClick());
        ProgramFixture.WaitFor(() => Model.Active == null);
        Assert.NotNull(New(program));
    }

    [Fact]
    public void AFileOpenedAgainShowsItsContentsAgain()
    {
        string path = Write("again.kmo", Scene("Again"));
        // The first open's model becomes the old one that the second Open waits to see replaced,
        // so the same path yields a new model object.
        Open(program, path);
        Model model = Open(program, path);
        // The object list is polled until it holds the one box again, instead of being read at the
        // moment the model becomes active.
        ProgramFixture.WaitFor(() => program.Ui(() => model.Objects.Count) == 1, 3000);
        Assert.Equal("box", program.Ui(() => model.Objects[0].Name));
    }

    [Fact]
    public void OpeningAnImportedFileAppliesTheImporterOptions()
    {
        // A minimal DXF drawing: group code 0 followed by EOF, the end-of-file marker.
        string path = Write("plan.dxf", "0\nEOF\n");
        bool saved = OptionsForm.DXFImporter_centerScene_bool;
        // The option is flipped from whatever it holds, so a matching CenterScene shows it was
        // read rather than a default that happened to agree. The finally block restores it because
        // the static outlives this test.
        OptionsForm.DXFImporter_centerScene_bool = !saved;
        try
        {
            Model model = Open(program, path);
            // The imported object takes its name from the file name without its extension.
            Assert.Equal("plan", program.Ui(() => model.CallStr("Object", 0, "Name")));
            Assert.Equal(!saved, program.Ui(() => model.DXFImporter.CenterScene));
        }
        finally { OptionsForm.DXFImporter_centerScene_bool = saved; }
    }

    [Fact]
    public void ARecentEntryReopensItsFileAndAMissingOneIsReported()
    {
        // A new first model has no file, and puts no blank entry in the list.
        program.Ui(() => RibbonBar.Instance.firstmodel = true);
        Model old = New(program);
        Assert.DoesNotContain(null, program.Ui(() => Recent()));

        // Only names are asserted on below: the object opened from this entry is expected to be
        // named chair.
        string path = Write("chair.3ds", "3ds");
        // Called directly, so the entry is listed without any save or open.
        program.Call(RibbonBar.Instance, "add_RecentFile", path);

        // The menu item is found by its tooltip, which holds the full path.
        RadMenuItem item = program.Ui(() => RibbonBar.Instance.StartMenuRightColumnItems.OfType<RadMenuItem>().First(i => i.ToolTipText == path));
        bool modified = program.Ui(() => old.GetModified());
        // The item itself is passed as the sender.
        Begin(program, RibbonBar.Instance, "menuItem_Click", item, EventArgs.Empty);
        if (modified)
            program.Answer<CloseModelDialog>(DialogResult.Ignore);
        Model model = Opened(old);
        Assert.Equal("chair", program.Ui(() => model.CallStr("Object", 0, "Name")));

        // With the file deleted, the same entry raises a modal message, answered with OK. The
        // chair model stays active with its path unchanged.
        File.Delete(path);
        Begin(program, RibbonBar.Instance, "menuItem_Click", item, EventArgs.Empty);
        program.AnswerModal(DialogResult.OK);
        Assert.Equal(path, Model.Active.Path);
    }

    [Fact]
    public void AddMergesTheChosenFileIntoTheOpenModel()
    {
        // The extra file holds one object and a Color section but no @Model section.
        string extra = Write("extra.kmo", "KMO-TEXT 1\n@Object\nName=extra\n@Color\nName=Blue\n");
        Model model = Open(program, Write("scene.kmo", Scene("Base")));
        Begin(program, RibbonBar.Instance, "add_Click", null, EventArgs.Empty);
        ProgramFixture.AnswerFile(extra);
        // Merging appends: the base scene's box keeps index 0, the added object lands at 1, and
        // the active model stays the same instance.
        ProgramFixture.WaitFor(() => program.Ui(() => model.CallInt("Object", "GetCount")) == 2);
        Assert.Equal("extra", program.Ui(() => model.CallStr("Object", 1, "Name")));
        Assert.Same(model, Model.Active);
    }

    [Fact]
    public void SaveOfAnUntitledModelAsksForAFileAndWritesIt()
    {
        // Only a path is made here; the file exists only once the save writes it.
        string path = Path.Combine(folder, "saved.kmo");
        Model model = New(program);
        // Setting the creator marks the model changed, so the cleared flag asserted at the end
        // comes from the save.
        program.Ui(() => model.SetMetadata(MetadataType.Creator, "Saver"));
        Begin(program, RibbonBar.Instance, "save_Click", null, EventArgs.Empty);
        ProgramFixture.AnswerFile(path);
        // The save counts as done only once the file exists and its path is also in the recent
        // list.
        ProgramFixture.WaitFor(() => File.Exists(path) && program.Ui(() => Recent().Contains(path)));
        Assert.Contains("Metadata.Creator=Saver", File.ReadAllText(path));
        Assert.Equal(path, model.Path);
        Assert.False(program.Ui(() => model.GetModified()));
    }

    [Fact]
    public void SaveModelAsWritesTheModelUnderTheNewName()
    {
        // The .kmo_b64 extension makes the file Base64 over UTF-8 text, so it is decoded before
        // the title is searched for.
        string path = Path.Combine(folder, "copy.kmo_b64");
        Model model = Open(program, Write("scene.kmo", Scene("Original")));
        Begin(program, RibbonBar.Instance, "saveAsModel_Click", null, EventArgs.Empty);
        ProgramFixture.AnswerFile(path);
        // The model itself takes the new path.
        ProgramFixture.WaitFor(() => File.Exists(path) && model.Path == path);
        string text = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(path)));
        Assert.Contains("Metadata.Title=Original", text);
    }

    [Fact]
    public void SaveObjectAsWritesOnlyTheCurrentObject()
    {
        string path = Path.Combine(folder, "object.kmo");
        Model model = Open(program, Write("two.kmo", "KMO-TEXT 1\n@Object\nName=first\n@Object\nName=second\n"));
        // The second object is made current, so the file must hold second alone.
        program.Ui(() => model.Objects.Current = model.Objects[1]);
        Begin(program, RibbonBar.Instance, "saveAsObject_Click", null, EventArgs.Empty);
        ProgramFixture.AnswerFile(path);
        ProgramFixture.WaitFor(() => File.Exists(path));
        string text = File.ReadAllText(path);
        Assert.Contains("Name=second", text);
        Assert.DoesNotContain("Name=first", text);
    }

    [Fact]
    public void AModelOpenedAndLeftAsItWasIsNotChanged()
    {
        Model model = Open(program, Write("kept.kmo", Scene("Kept")));
        // The windows show the model through their boxes' setters as it opens and on the next
        // refreshes, once a second: no change.
        Thread.Sleep(1500);
        Assert.False(program.Ui(() => model.GetModified()));
    }

    [Fact]
    public void CloseAsksOnlyForAChangedModelAndFollowsTheAnswer()
    {
        string path = Write("close.kmo", Scene("Before"));
        Model model = Open(program, path);
        Func<DialogResult?, bool> close = answer =>
        {
            bool result = false, done = false;
            program.Designer.BeginInvoke((Action)(() => { result = model.Close(); done = true; }));
            if (answer != null)
                program.Answer<CloseModelDialog>(answer.Value);
            ProgramFixture.WaitFor(() => done);
            return result;
        };

        // The document tab's close, cancelled at the prompt, keeps the model.
        program.Ui(() => model.SetMetadata(MetadataType.Title, "After"));
        // The tab's close goes through the dock and prompts the same way.
        program.Designer.BeginInvoke((Action)(() => JallaLin.Dock.Instance.CloseWindow((ModelToolWindow)model.Control)));
        program.Answer<CloseModelDialog>(DialogResult.Cancel);
        Assert.Same(model, program.Ui(() => Model.Active));

        Assert.False(close(DialogResult.Cancel));
        // Ignore lets the close go ahead without writing. The file still holds the old title, and
        // the model still counts as changed, so the next call prompts again.
        Assert.True(close(DialogResult.Ignore));
        Assert.Contains("Title=Before", File.ReadAllText(path));
        // OK saves before closing, which writes the new title.
        Assert.True(close(DialogResult.OK));
        Assert.Contains("Title=After", File.ReadAllText(path));
        // Saved, the model is unchanged: no prompt.
        Assert.True(close(null));
    }

    [Fact]
    public void ExitWritesTheOptionsAndSettingsThatTheNextStartReads()
    {
        string path = Write("recent.kmo", Scene("Recent"));
        Model model = Open(program, path);
        // Listed as recent, so the options written at exit must carry the path.
        program.Call(RibbonBar.Instance, "add_RecentFile", path);
        // The window's width is what the user settings should hold after exit.
        int width = program.Ui(() => program.Designer.Size.Width);

        // Cancelling the save prompt keeps the program and the model open.
        FormClosingEventArgs cancelled = new FormClosingEventArgs(CloseReason.UserClosing, false);
        program.Ui(() => model.SetMetadata(MetadataType.Title, "Changed"));
        // event_FormClosing is called with these arguments directly, so the test can read Cancel
        // afterwards.
        Begin(program, program.Designer, "event_FormClosing", program.Designer, cancelled);
        program.Answer<CloseModelDialog>(DialogResult.Cancel);
        // Cancel at the prompt sets Cancel on the arguments, which keeps the form open.
        ProgramFixture.WaitFor(() => cancelled.Cancel);
        Assert.Same(model, Model.Active);

        FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
        Begin(program, program.Designer, "event_FormClosing", program.Designer, closing);
        program.Answer<CloseModelDialog>(DialogResult.Ignore);
        ProgramFixture.WaitFor(() => Model.Active == null);
        // Ignore closes the model and lets the form close.
        Assert.False(closing.Cancel);

        // The next start reads options.xml and the user settings afresh.
        Options next = (Options)Activator.CreateInstance(typeof(Options), true);
        next.Load();
        // RecentPathList holds a List of strings.
        Assert.Contains(path, (System.Collections.Generic.List<string>)next["File", "RecentPathList"].Value);
        // A new Settings object reads the stored user settings, whose SizeX must equal the width
        // before exit.
        Assert.Equal(width, new JallaLin.Properties.Settings().SizeX);
    }
}
