using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using JallaLin;
using Telerik.WinControls.Enumerations;
using Xunit;

/// <summary>
/// Runs a private handler of a form that is open as a dialog, from inside an Answer fill (already
/// on the UI thread).
/// </summary>
static class Handler
{
    public static object Run(object owner, string name, params object[] args)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            System.Reflection.MethodInfo method = type.GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (method != null)
                return method.Invoke(owner, args);
        }
        throw new MissingMethodException(owner.GetType().Name, name);
    }
}

[Collection("Program")]
public class OptionsJobTests
{
    readonly ProgramFixture program;

    public OptionsJobTests(ProgramFixture program)
    {
        this.program = program;
    }

    static string Stored(string class_, string attribute)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(Designer.UserPath, "options.xml"));
        return doc.SelectSingleNode("/Options/" + class_ + "/" + attribute).InnerText;
    }

    OptionsForm Open()
    {
        program.Call(RibbonBar.Instance, "optionsButton_Click", null, EventArgs.Empty);
        OptionsForm form = OptionsForm.Instance;
        ProgramFixture.WaitFor(() => program.Ui(() => form.Visible));
        return form;
    }

    [Fact]
    public void OptionsSaveWritesTheEditedUndoDepthToOptionsXml()
    {
        OptionsForm form = Open();
        JallaLin.UI.IntegerEditBox undo = ProgramFixture.Field<JallaLin.UI.IntegerEditBox>(form, "undo");
        int old = program.Ui(() => undo.Value);
        try
        {
            program.Ui(() => undo.Value = old + 7);
            program.Call(form, "save_Click", null, EventArgs.Empty);
            Assert.Equal((old + 7).ToString(), Stored("Tracker", "Levels"));
        }
        finally
        {
            program.Ui(() => undo.Value = old);
            program.Call(form, "save_Click", null, EventArgs.Empty);
            program.Call(form, "ok_Click", null, EventArgs.Empty);
        }
        Assert.False(program.Ui(() => form.Visible));
    }

    [Fact]
    public void FromCameraTakesTheViewsCameraAsTheDefaultCamera()
    {
        Model model = program.NewModel();
        program.Ui(() =>
        {
            model.Cameras[0].Position = new Vect3(1.5, -2, 3);
            model.Cameras[0].Orientation = new Vect3(10, 20, 30);
        });
        OptionsForm form = Open();
        Telerik.WinControls.UI.RadCheckBox global = ProgramFixture.Field<Telerik.WinControls.UI.RadCheckBox>(form, "camera_Global");
        object oldPosition = Options.Instance["Camera", "DefaultPosition"].Value;
        object oldOrientation = Options.Instance["Camera", "DefaultOrientation"].Value;
        try
        {
            program.Ui(() => global.ToggleState = ToggleState.On);
            Assert.True(program.Ui(() => ProgramFixture.Field<Telerik.WinControls.UI.RadButton>(form, "camera_FromCamera").Enabled));
            program.Call(form, "camera_FromCamera_Click", null, EventArgs.Empty);
            Assert.Equal(1.5, program.Ui(() => ProgramFixture.Field<JallaLin.UI.FloatEditBox>(form, "camera_X").Value));
            Assert.Equal(30, program.Ui(() => ProgramFixture.Field<JallaLin.UI.FloatEditBox>(form, "camera_Gam").Value));
            program.Call(form, "save_Click", null, EventArgs.Empty);
            Assert.Equal("1.5,-2,3", Stored("Camera", "DefaultPosition"));
            Assert.Equal("10,20,30", Stored("Camera", "DefaultOrientation"));
        }
        finally
        {
            program.Ui(() => global.ToggleState = ToggleState.Off);
            program.Call(form, "save_Click", null, EventArgs.Empty);
            Options.Instance["Camera", "DefaultPosition"].Value = oldPosition;
            Options.Instance["Camera", "DefaultOrientation"].Value = oldOrientation;
            program.Ui(() => Options.Instance.Save());
            program.Call(form, "ok_Click", null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// With a model open, the 4x method keeps its label and turns the sensitivity off; the material
    /// gathering page keeps the suffix typed in its own box, and refuses a colour part past the int
    /// range as it refuses any other bad text.
    /// </summary>
    [Fact]
    public void RenderingAndMaterialGatheringPagesKeepWhatIsTyped()
    {
        program.NewModel();
        OptionsForm form = Open();
        Telerik.WinControls.UI.RadComboBox method = ProgramFixture.Field<Telerik.WinControls.UI.RadComboBox>(form, "renderer_AntialiasingMethod");
        JallaLin.UI.TextBox suffix = ProgramFixture.Field<JallaLin.UI.TextBox>(form, "FileExtensionBoxMG");
        JallaLin.UI.TextBox color = ProgramFixture.Field<JallaLin.UI.TextBox>(form, "BackColorBoxMG");
        string oldSuffix = program.Ui(() => suffix.Text);
        string oldColor = OptionsForm.backColorBoxMG_Vect3.ToString();
        try
        {
            program.Ui(() => method.SelectedIndex = 0);
            Assert.Equal("4x", program.Ui(() => method.Text));
            Assert.Equal("4x", OptionsForm.renderer_antialiasingMethod_string);
            Assert.False(program.Ui(() => ProgramFixture.Field<JallaLin.UI.FloatEditBox>(form, "renderer_AntialiasingSensitivity").Enabled));
            program.Ui(() => suffix.Text = "_MX");
            Assert.Equal("_MX", OptionsForm.fileExtensionMG_string);
            program.Ui(() => color.Text = "1,2,99999999999");
            Assert.Equal(oldColor, OptionsForm.backColorBoxMG_Vect3.ToString());
        }
        finally
        {
            program.Ui(() => { method.SelectedIndex = 1; suffix.Text = oldSuffix; });
            program.Call(form, "ok_Click", null, EventArgs.Empty);
        }
    }

    [Fact]
    public void LoadKeepsReadableValuesAndGivesMissingOrUnreadableOnesTheirDefaults()
    {
        Options options = (Options)Activator.CreateInstance(typeof(Options), true);
        XmlDocument doc = ProgramFixture.Field<XmlDocument>(options, "doc");
        doc.RemoveAll();
        doc.LoadXml("<Options><Tracker><Levels>33</Levels></Tracker><Snapshot><Quality>high</Quality><Dimensions>{Width=0, Height=10}</Dimensions></Snapshot></Options>");
        options["Player", "RefreshPeriod"].Value = 7;

        options.Load();

        Assert.Equal(33, options["Tracker", "Levels"].Value);
        Assert.Equal(95, options["Snapshot", "Quality"].Value);
        Assert.Equal(new Size(1024, 768), options["Snapshot", "Dimensions"].Value);
        Assert.Equal(40, options["Player", "RefreshPeriod"].Value);
        // Every option now has its element, so the next save writes them all.
        Assert.NotNull(doc.SelectSingleNode("/Options/Renderer/Gamma"));
    }

    static object RoundTrip(object defaultValue, object value)
    {
        XmlDocument doc = new XmlDocument();
        XmlElement node = doc.CreateElement("Option");
        new Option("C", "A", defaultValue) { Value = value }.Serialize(doc, node);
        Option read = new Option("C", "A", defaultValue);
        read.Deserialize(node);
        return read.Value;
    }

    [Fact]
    public void ScalarStringAndFileListValuesComeBackFromXml()
    {
        Assert.Equal(true, RoundTrip(false, true));
        Assert.Equal(-12, RoundTrip(10, -12));
        Assert.Equal(0.05, RoundTrip(60.0, 0.05));
        Assert.Equal("a b;c", RoundTrip("", "a b;c"));
        Assert.Equal(new Size(1024, 768), RoundTrip(new Size(640, 480), new Size(1024, 768)));
        Assert.Equal("255,128,0,102", RoundTrip(new Vect4(0, 0, 0, 0), new Vect4(255, 128, 0, 102)).ToString());
        Assert.Equal(new List<string> { "b;B", "a;A" }, RoundTrip(new List<string>(), new List<string> { "b;B", "a;A", "b;B" }));
    }
}
