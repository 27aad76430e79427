/*
 * Calls the private handlers behind the licence, update, help, about and crash-report commands and
 * answers the forms they open. Each dialog-opening call is posted with BeginInvoke and then
 * handled by program.Answer, which passes the form to a callback so fields can be read or handlers
 * run before the form closes. The test process has no valid licence and no configured update
 * endpoint, so most checks cover the refusing paths: the invalid-licence text, no stored key, a
 * disabled deactivation item and an update button reading Not Available. The update test starts a
 * stub service on a free loopback port. The help test points the help-viewer variable at a shell
 * script that records its arguments.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using JallaLin;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Xunit;

/// <summary>
/// The licence, update, help and about jobs, and the crash report.
/// </summary>
[Collection("Program")]
public class LicenceJobTests
{
    readonly ProgramFixture program;

    public LicenceJobTests(ProgramFixture program)
    {
        this.program = program;
    }

    /// <summary>
    /// Returns the Text of a private control on the form, found by its field name.
    /// </summary>
    static string Text(Form form, string field)
    {
        return ProgramFixture.Field<Control>(form, field).Text;
    }

    [Fact]
    public void StartCheckFindsNoValidLicenceAndOffersActivation()
    {
        string licence = null;
        bool activation = false;
        // event_Shown runs the designer's start check. Posting it lets that check open the
        // AboutForm modally while Answer inspects the form.
        program.Designer.BeginInvoke((Action)(() => program.Call(program.Designer, "event_Shown", null, EventArgs.Empty)));
        program.Answer<AboutForm>(DialogResult.Cancel, f =>
        {
            licence = Text(f, "lblLicense");
            // On the start check the activation key box is visible, while the about test shows it
            // hidden when the form is opened from the ribbon.
            activation = ProgramFixture.Field<Control>(f, "txtActivationKey").Visible;
        });
        Assert.StartsWith("The licence is not valid.", licence);
        Assert.True(activation);
        // The failed check leaves the designer's validLicense flag false.
        Assert.False(program.Designer.validLicense);
    }

    [Fact]
    public void ActivationShowsTheServersRefusalAndStoresNoKey()
    {
        string empty = null, refused = null;
        program.Designer.BeginInvoke((Action)(() => program.Call(RibbonBar.Instance, "Resources_activation_Click", null, EventArgs.Empty)));
        AboutForm form = program.Answer<AboutForm>(DialogResult.Cancel, f =>
        {
            // The first click, with the key box empty, must produce the prompt to type a key.
            Handler.Run(f, "radbtnActivate_Click", null, EventArgs.Empty);
            empty = Text(f, "lblMessage");
            // The key is typed with spaces around it, and the refusal message must still contain
            // "ABCD-1234 is not valid".
            ProgramFixture.Field<Control>(f, "txtActivationKey").Text = " ABCD-1234 ";
            Handler.Run(f, "radbtnActivate_Click", null, EventArgs.Empty);
            refused = Text(f, "lblMessage");
        });
        Assert.Equal("Type the activation key.", empty);
        Assert.Contains("ABCD-1234 is not valid", refused);
        Assert.False(program.Designer.validLicense);
        // CheckLicense on the same form also returns false, so the refused key was not stored.
        Assert.False(program.Ui(() => form.CheckLicense()));
    }

    [Fact]
    public void DeactivationIsOfferedOnlyWithAValidLicenceAndChangesNothingWithout()
    {
        // The hover handler sets the menu items' Enabled states from the licence: without a valid
        // licence, activation is enabled and deactivation is disabled.
        program.Call(RibbonBar.Instance, "Resources_group_MouseHover", null, EventArgs.Empty);
        Assert.True(program.Ui(() => ProgramFixture.Field<RadMenuItem>(RibbonBar.Instance, "Resources_activation").Enabled));
        Assert.False(program.Ui(() => ProgramFixture.Field<RadMenuItem>(RibbonBar.Instance, "Resources_deactivation").Enabled));

        string message = null;
        // The handler is called directly even though its menu item is disabled. Pressing
        // deactivate then leaves the message empty and the licence unchanged.
        program.Designer.BeginInvoke((Action)(() => program.Call(RibbonBar.Instance, "Resources_deactivation_Click", null, EventArgs.Empty)));
        program.Answer<DeactivationForm>(DialogResult.Cancel, f =>
        {
            Handler.Run(f, "radbtnDeactivation_Click", null, EventArgs.Empty);
            message = Text(f, "lblMessage");
        });
        Assert.Equal("", message);
        Assert.False(program.Designer.validLicense);
    }

    [Fact]
    public void LicenceTermsOpenWithTheirTextBoxAndContinue()
    {
        bool hasBox = false;
        program.Designer.BeginInvoke((Action)(() => program.Call(RibbonBar.Instance, "Resources_license_Click", null, EventArgs.Empty)));
        // Answer returns the form, so its visibility can be checked after Cancel has closed it.
        LicenseForm form = program.Answer<LicenseForm>(DialogResult.Cancel, f =>
        {
            // No license.rtf beside the test runner's exe: the box stays empty.
            hasBox = ProgramFixture.Field<RichTextBox>(f, "textLicense").Text == "";
        });
        Assert.True(hasBox);
        Assert.False(program.Ui(() => form.Visible));
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused loopback port. The port is read back and the
        // listener is stopped so the stub service can bind that port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void UpdateClientLearnsFromTheServiceWhetherANewerRevisionExists()
    {
        // The stub's exe is found four directories above the program assembly, in the stubs
        // folder, and run under mono with 1 and the port as arguments. The answers checked below
        // match a latest revision of 1.
        string exe = Path.Combine(Path.GetDirectoryName(typeof(Designer).Assembly.Location), "..", "..", "..", "..", "stubs", "UpdateService", "bin", "Debug", "UpdateService.exe");
        int port = FreePort();
        Process service = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 1 " + port) { UseShellExecute = false, RedirectStandardOutput = true });
        try
        {
            // ReadLine blocks until the service prints its first line, so no call is made before
            // the service is listening.
            Assert.StartsWith("Update service on", service.StandardOutput.ReadLine());
            // The client as the program builds it, with the endpoint its config gives.
            Type bindingType = Type.GetType("System.ServiceModel.BasicHttpBinding, System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
            Type addressType = bindingType.Assembly.GetType("System.ServiceModel.EndpointAddress");
            object client = Activator.CreateInstance(typeof(Designer).Assembly.GetType("JallaLin.WebUpdating.NewsUpdateSoapClient"),
                Activator.CreateInstance(bindingType), Activator.CreateInstance(addressType, "http://127.0.0.1:" + port + "/NewsUpdate/"));
            // The credentials are sent encrypted with the program's RijndaelCrypt, as the client
            // expects.
            CryptographySystem.RijndaelCrypt crypt = new CryptographySystem.RijndaelCrypt();
            foreach (long revision in new long[] { 0, 1 })
            {
                // The slots at index 4 and 5 are by-reference parameters. MethodInfo.Invoke writes
                // their new values back into this array, so they are read from args afterwards.
                object[] args = { crypt.Encrypt("UPDATE_SERVICE_USER"), crypt.Encrypt("UPDATE_SERVICE_PASSWORD"), "", revision, string.Empty, 0L };
                bool need = (bool)client.GetType().GetMethod("needUpdatebyCredential").Invoke(client, args);
                // Revision 0 is older than 1, so an update is needed and the message names
                // revision 1. Revision 1 is current, so no update is needed and the message is
                // empty. Both calls put 1L in the last slot.
                Assert.Equal(revision == 0, need);
                Assert.Equal(revision == 0 ? "Revision 1 available" : "", args[4]);
                Assert.Equal(1L, args[5]);
            }
        }
        finally
        {
            // The stub process is killed and awaited even if an assertion fails, so it does not
            // outlive the test.
            service.Kill();
            service.WaitForExit();
        }
    }

    [Fact]
    public void WithoutTheServiceTheNewsButtonReadsNotAvailable()
    {
        // In the tests' process the start's check fails (its config has no endpoint, and the
        // runner's version has no revision part), as it does when the service can't be reached.
        RadButtonElement button = RibbonBar.Instance.QuickNotifyUpdatebutton;
        // The last TextPrimitive child holds the button's visible caption, and the screen tip's
        // caption label gives the reason.
        Assert.False(program.Ui(() => button.Enabled));
        Assert.Equal("Not Available", program.Ui(() => button.Children.OfType<TextPrimitive>().Last().Text));
        Assert.Equal("Service not available", program.Ui(() => ((RadOffice2007ScreenTipElement)button.ScreenTip).CaptionLabel.Text));
    }

    static string RecordingViewer(out string record)
    {
        // Each call gets a fresh GUID-named folder, so the record file starts out absent.
        string dir = Path.Combine(Path.GetTempPath(), "viewer16-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        record = Path.Combine(dir, "opened.txt");
        string viewer = Path.Combine(dir, "viewer");
        // The script echoes all its arguments into the record file. chmod then marks it executable
        // so it can be started directly.
        File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + record + "\n");
        Process.Start("chmod", "+x \"" + viewer + "\"").WaitForExit();
        return viewer;
    }

    [Fact]
    public void HelpButtonOpensTheHelpFileInTheHelpViewer()
    {
        string record;
        string viewer = RecordingViewer(out record);
        string old = Environment.GetEnvironmentVariable("MONO_HELP_VIEWER");
        // Pointing MONO_HELP_VIEWER at the recording script makes the help command run the script,
        // which shows which file was asked for.
        Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
        try
        {
            program.Call(RibbonBar.Instance, "helpButton_Click", null, EventArgs.Empty);
            // The script runs in its own process, so the test polls for up to 5000 ms until the
            // record file exists and has content.
            ProgramFixture.WaitFor(() => File.Exists(record) && File.ReadAllText(record).Length > 0, 5000);
            // Trim drops the newline that echo adds, leaving only the help file name that was
            // passed.
            Assert.Equal("Priberix 3D Designer 2.0 Help EN.chm", File.ReadAllText(record).Trim());
        }
        finally
        {
            // Restores the earlier value, where null removes the variable, and deletes the script
            // folder together with its record.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", old);
            Directory.Delete(Path.GetDirectoryName(viewer), true);
        }
    }

    [Fact]
    public void AboutShowsTheLicenceStateWithoutActivation()
    {
        string licence = null;
        // Starts as true, so the assertion also fails if Answer never ran the callback.
        bool activation = true;
        program.Designer.BeginInvoke((Action)(() => program.Call(RibbonBar.Instance, "Resources_about_Click", null, EventArgs.Empty)));
        program.Answer<AboutForm>(DialogResult.Cancel, f =>
        {
            licence = Text(f, "lblLicense");
            activation = ProgramFixture.Field<Control>(f, "txtActivationKey").Visible;
        });
        Assert.StartsWith("The licence is not valid.", licence);
        Assert.False(activation);
    }

    [Fact]
    public void GettingStartedKeepsItsShowAtStartupChoiceInTheSettings()
    {
        // GettingStarted is a stored setting, and the test restores its old value in the finally
        // block.
        bool old = program.Designer.PriberixSettings.GettingStarted;
        try
        {
            program.Designer.BeginInvoke((Action)(() => program.Call(RibbonBar.Instance, "Resources_GettingStarted_Click", null, EventArgs.Empty)));
            GettinStarted form = null;
            // This form is not handled by Answer, so the test polls Application.OpenForms until a
            // visible GettinStarted appears.
            ProgramFixture.WaitFor(() => (form = program.Ui(() => Application.OpenForms.OfType<GettinStarted>().FirstOrDefault(f => f.Visible))) != null);
            CheckBox check = ProgramFixture.Field<CheckBox>(form, "checkBoxMessage");
            Assert.Equal(old, program.Ui(() => check.Checked));
            program.Ui(() => check.Checked = !check.Checked);
            // Toggling the check box writes the setting at once, while the form is still open.
            Assert.Equal(!old, program.Designer.PriberixSettings.GettingStarted);

            ProgramFixture.WaitShown(form);
            // The link handler runs on the form's own thread. It disposes the form and opens a
            // modal dialog from the WinForms assembly, which the next line finds through that
            // assembly and the Modal flag.
            form.BeginInvoke((Action)(() => Handler.Run(form, "LinkLabelOpen_LinkClicked", null, null)));
            Form dialog = null;
            ProgramFixture.WaitFor(() => (dialog = program.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && f.GetType().Assembly == typeof(Form).Assembly))) != null);
            Assert.True(program.Ui(() => form.IsDisposed));
            ProgramFixture.WaitShown(dialog);
            // The dialog is closed with its own Cancel button, invoked on its thread, and the test
            // waits until it is hidden.
            dialog.Invoke((Action)(() => ((IButtonControl)dialog.CancelButton).PerformClick()));
            ProgramFixture.WaitFor(() => !program.Ui(() => dialog.Visible));
        }
        finally
        {
            program.Designer.PriberixSettings.GettingStarted = old;
        }
    }

    [Fact]
    public void HomePageGoesToTheBrowser()
    {
        // No browser here: Process.Start reports that nothing opens the product page.
        Exception e = Record.Exception(() => program.Call(RibbonBar.Instance, "Resources_homepage_Click", null, EventArgs.Empty));
        // Passes when there is no exception or when the innermost one is a Win32Exception. Any
        // other exception fails the test with its full text as the message.
        Assert.True(e == null || e.GetBaseException() is System.ComponentModel.Win32Exception, e?.ToString());
    }

    [Fact]
    public void UnhandledExceptionShowsItsTraceAndTheLoadedAssemblies()
    {
        string details = null;
        // The second argument sets IsTerminating to false.
        UnhandledExceptionEventArgs args = new UnhandledExceptionEventArgs(new InvalidOperationException("boom 16"), false);
        // The handler is a private static method of JallaLin.Program, found by reflection and
        // invoked on the designer's thread with a null sender.
        System.Reflection.MethodInfo handler = typeof(Designer).Assembly.GetType("JallaLin.Program").GetMethod("CurrentDomain_UnhandledException", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        program.Designer.BeginInvoke((Action)(() => handler.Invoke(null, new object[] { null, args })));
        program.Answer<ExceptionForm>(DialogResult.Cancel, f => details = Text(f, "DescriptionTextBox"));
        // The form's details must hold the exception's type and message, the list of loaded
        // assemblies, and a tab-separated Name line for the program's own assembly.
        Assert.Contains("System.InvalidOperationException: boom 16", details);
        Assert.Contains("Loaded assemblies:", details);
        Assert.Contains("Name:\tJallaLin", details);
    }
}
