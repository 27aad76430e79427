using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JallaLin;
using Xunit;

/// <summary>
/// The program started as Program.Main starts it, with Application.Run on a UI thread of its own.
/// Tests run their steps on that thread through Ui, and answer its dialogs as a user would.
/// </summary>
public sealed class ProgramFixture : IDisposable
{
    readonly Thread thread;

    /// <summary>An exception that the program's UI thread threw, not yet reported to a test.</summary>
    static Exception crash;

    internal Designer Designer { get; private set; }

    public ProgramFixture()
    {
        // Mono's file dialog starts from the user's desktop folder, which a fresh machine lacks.
        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "Desktop"));
        ManualResetEvent created = new ManualResetEvent(false);
        thread = new Thread(() =>
        {
            // As Program.Main has it, an exception of the UI thread goes to a handler and the
            // program goes on; here the test that waits on the program fails with it.
            Application.ThreadException += (sender, e) => crash = e.Exception;
            Designer = new Designer(new string[0]);
            Designer.Instance = Designer;
            created.Set();
            Application.Run(Designer);
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        created.WaitOne();
        // Every start checks the licence; unlicensed, the About form is shown and the user goes on.
        Answer<AboutForm>(DialogResult.Cancel);
    }

    public void Ui(Action action)
    {
        WaitFor(() => Designer.IsHandleCreated);
        Designer.Invoke(action);
        ReportCrash();
    }

    public T Ui<T>(Func<T> func)
    {
        WaitFor(() => Designer.IsHandleCreated);
        T result = (T)Designer.Invoke(func);
        ReportCrash();
        return result;
    }

    public static void WaitFor(Func<bool> condition, int milliseconds = 20000)
    {
        for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); ; Thread.Sleep(50))
        {
            // Application.OpenForms, read here off the UI thread, throws when the UI thread opens
            // or closes a form during the read: it is read again.
            try { if (condition()) return; }
            catch (InvalidOperationException) when (DateTime.Now <= end) { }
            ReportCrash();
            if (DateTime.Now > end)
                throw new TimeoutException();
        }
    }

    static void ReportCrash()
    {
        Exception e = Interlocked.Exchange(ref crash, null);
        if (e != null)
            throw new InvalidOperationException("The program's UI thread threw.", e);
    }

    /// <summary>
    /// Waits until the form has been shown, as read on the UI thread. Mono reports a form Visible
    /// as soon as it begins to show it, and runs the calls queued for the UI thread while it maps
    /// its window: a dialog answered then is closed, and disposed, inside its own show, which then
    /// waits for good on a window that is gone. Mono marks Shown raised at the end of the show.
    /// </summary>
    public static void WaitShown(Form form)
    {
        WaitFor(() => (bool)form.Invoke((Func<bool>)(() => Field<bool>(form, "shown_raised"))));
    }

    /// <summary>
    /// Waits for a dialog of type T to open, lets the test fill it, then closes it with the result.
    /// </summary>
    public T Answer<T>(DialogResult result, Action<T> fill = null) where T : Form
    {
        T form = null;
        WaitFor(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null);
        WaitShown(form);
        form.Invoke((Action)(() =>
        {
            if (fill != null)
                fill(form);
            form.DialogResult = result;
        }));
        WaitFor(() => !form.Visible);
        return form;
    }

    /// <summary>
    /// Waits for any modal dialog (a message box, a file dialog, one of the program's dialogs) and
    /// closes it with the result, as a user would; returns its text.
    /// </summary>
    public string AnswerModal(DialogResult result)
    {
        Form form = null;
        WaitFor(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal)) != null);
        WaitShown(form);
        string text = (string)form.Invoke((Func<string>)(() => { form.DialogResult = result; return form.Text; }));
        WaitFor(() => !form.Visible);
        return text;
    }

    /// <summary>
    /// Types a path into the open or save file dialog that the program shows and presses its
    /// Open/Save button. A message box that Mono's dialog shows first or on top (a start folder
    /// that an earlier try removed) is answered OK as a user would, and the path typed again.
    /// </summary>
    public static void AnswerFile(string path)
    {
        Form file = null;
        for (int tries = 1; ; tries++)
        {
            Form form = null;
            WaitFor(() => (file != null && !file.Visible) || (form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && f.GetType().Assembly == typeof(Form).Assembly)) != null);
            if (file != null && !file.Visible)
                return;
            WaitShown(form);
            if (form.GetType().Name.Contains("MessageBox"))
            {
                form.BeginInvoke((Action)(() => form.DialogResult = DialogResult.OK));
                WaitFor(() => !form.Visible);
                continue;
            }
            if (file == null)
                StopThumbnails(Field<FileDialog>(form, "owner"));
            file = form;
            form.BeginInvoke((Action)(() =>
            {
                FileDialog dialog = Field<FileDialog>(form, "owner");
                Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Field<Button>(dialog, "openSaveButton").PerformClick();
            }));
            try
            {
                WaitFor(() => !file.Visible, 5000);
                return;
            }
            catch (TimeoutException)
            {
                if (tries == 5)
                    throw;
            }
        }
    }

    /// <summary>
    /// Mono's file dialog makes thumbnails of the folder's pictures on a thread of its own, which
    /// ends the process when the dialog closes under it; it is stopped first (from this thread, as
    /// it waits for the dialog's thread), and given time for a thumbnail it was showing.
    /// </summary>
    static void StopThumbnails(FileDialog dialog)
    {
        object view = Field<object>(dialog, "mwfFileView");
        try { WaitFor(() => Field<object>(view, "thumbCreator") != null, 5000); }
        catch (TimeoutException) { }
        view.GetType().GetMethod("StopThumbnailCreation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(view, null);
        Thread.Sleep(100);
    }

    /// <summary>
    /// A private field of one of the program's objects, such as a ribbon button or a window's edit box.
    /// </summary>
    public static T Field<T>(object owner, string name)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (field != null)
                return (T)field.GetValue(owner);
        }
        throw new MissingFieldException(owner.GetType().Name, name);
    }

    /// <summary>
    /// Runs a handler or other private method of one of the program's objects on the UI thread.
    /// </summary>
    public object Call(object owner, string name, params object[] args)
    {
        System.Reflection.MethodInfo method = null;
        for (Type type = owner.GetType(); method == null && type != null; type = type.BaseType)
            method = type.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        return Ui(() => method.Invoke(owner, args));
    }

    /// <summary>
    /// Makes a new empty model, as the ribbon's New does, and waits until it is open and active.
    /// </summary>
    internal Model NewModel()
    {
        Model old = Model.Active;
        Designer.BeginInvoke((Action)(() => Model.OpenPath(null)));
        // A model left open by an earlier step is closed without saving when it asks.
        WaitFor(() => (Model.Active != null && Model.Active != old) || Application.OpenForms.OfType<CloseModelDialog>().Any(f => f.Visible));
        if (Model.Active == old)
            Answer<CloseModelDialog>(DialogResult.Ignore);
        WaitFor(() => Model.Active != null && Model.Active != old);
        Thread.Sleep(300);
        return Model.Active;
    }

    public void Dispose()
    {
    }
}

[CollectionDefinition("Program")]
public class ProgramCollection : ICollectionFixture<ProgramFixture>
{
}
