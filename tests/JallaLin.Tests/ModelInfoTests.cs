/*
 * Tests of the model info window: text typed into its boxes reaches the model's metadata and the
 * saved file, the password buttons set an owner password hash only when both boxes agree, and the
 * picture checkbox and quality box feed both the model and the shared options. Each test starts a
 * fresh model through FileJobTests.New, changes controls inside program.Ui so they run on the UI
 * thread, and reaches the window's private controls by field name through Box. Dispose closes the
 * active model and deletes the temporary file after every test.
 */
using System;
using System.IO;
using System.Windows.Forms;
using JallaLin;
using Telerik.WinControls.UI;
using Xunit;
using ToggleState = Telerik.WinControls.Enumerations.ToggleState;

/// <summary>
/// xUnit runs the tests of one collection one after another on a shared fixture, which matters here
/// because the window is a singleton bound to whatever model is active.
/// </summary>
[Collection("Program")]
public class ModelInfoTests : IDisposable
{
    readonly ProgramFixture program;
    /// <summary>
    /// The singleton window, so every test drives the same controls against the model it has just
    /// made active.
    /// </summary>
    readonly ModelInfoWindow window = ModelInfoWindow.Instance;
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own temporary path
    /// from the GUID.
    /// </summary>
    readonly string file = Path.Combine(Path.GetTempPath(), "jl-info-" + Guid.NewGuid().ToString("N") + ".kmo");

    public ModelInfoTests(ProgramFixture program)
    {
        this.program = program;
    }

    public void Dispose()
    {
        FileJobTests.CloseActive(program);
        // File.Delete does not throw when the file is absent, so tests that never save also pass
        // through here.
        File.Delete(file);
    }

    T Box<T>(string name)
    {
        return ProgramFixture.Field<T>(window, name);
    }

    [Fact]
    public void MetadataTypedInTheWindowGoesIntoTheModelAndTheSavedFile()
    {
        Model model = FileJobTests.New(program);
        // Only the Text values are set and nothing else is clicked: the asserts below show that
        // each change reaches the model without a separate commit.
        program.Ui(() =>
        {
            Box<JallaLin.UI.TextBox>("title").Text = "Kitchen";
            Box<JallaLin.UI.TextBox>("creator").Text = "Ana";
            Box<JallaLin.UI.TextBox>("rights").Text = "CC-BY";
        });
        Assert.Equal("Kitchen", program.Ui(() => model.GetMetadata(MetadataType.Title)));
        Assert.Equal("CC-BY", program.Ui(() => model.GetMetadata(MetadataType.Rights)));
        program.Ui(() => model.Save(file));
        string text = File.ReadAllText(file);
        // The saved file holds the metadata as key=value lines, which is what these substring
        // checks rely on.
        Assert.Contains("Metadata.Title=Kitchen", text);
        Assert.Contains("Metadata.Creator=Ana", text);
    }

    [Fact]
    public void TheOwnerPasswordIsSetOnlyWhenBothBoxesMatchAndClearGoesBack()
    {
        Model model = FileJobTests.New(program);
        Action<string, string> change = (password, confirm) => program.Ui(() =>
        {
            Box<JallaLin.UI.TextBox>("newPassword").Text = password;
            Box<JallaLin.UI.TextBox>("confirmPassword").Text = confirm;
        });

        // A mismatched pair: the click opens a message box, so it is begun without waiting and the
        // box is answered OK, and the hash stays empty.
        change("one", "two");
        FileJobTests.Begin(program, window, "changePassword_Click", null, EventArgs.Empty);
        program.AnswerModal(DialogResult.OK);
        Assert.Equal("", program.Ui(() => model.GetOwnerPasswordHash()));

        change("secret", "secret");
        // With matching boxes no dialog appears, so the handler can be called and awaited
        // directly.
        program.Call(window, "changePassword_Click", null, EventArgs.Empty);
        string hash = program.Ui(() => model.GetOwnerPasswordHash());
        Assert.NotEqual("", hash);
        // Once a hash exists the button caption changes, and clearing the password below sets it
        // back.
        Assert.Equal(JallaLin.Resources.Localization.Change_password, program.Ui(() => Box<RadButton>("changePassword").Text));
        program.Ui(() => model.Save(file));
        Assert.Contains("OwnerPasswordHash=" + hash, File.ReadAllText(file));

        program.Call(window, "clearPassword_Click", null, EventArgs.Empty);
        Assert.Equal("", program.Ui(() => model.GetOwnerPasswordHash()));
        Assert.Equal(JallaLin.Resources.Localization.Set_new_password, program.Ui(() => Box<RadButton>("changePassword").Text));
    }

    [Fact]
    public void PictureEmbeddingAndQualityGoToTheModelAndTheOptions()
    {
        Model model = FileJobTests.New(program);
        program.Ui(() => Box<JallaLin.UI.CheckBox>("savePictures").ToggleState = ToggleState.Off);
        Assert.False(program.Ui(() => model.SavePictures));
        // The choice is also kept in the shared Options under section Model, key SavePictures, not
        // only in this model.
        Assert.Equal(false, Options.Instance["Model", "SavePictures"].Value);
        // The quality box is disabled while pictures are not embedded, so it is re-enabled before
        // a value is typed.
        Assert.False(program.Ui(() => Box<JallaLin.UI.FloatEditBox>("savePicturesQuality").Enabled));

        program.Ui(() => Box<JallaLin.UI.CheckBox>("savePictures").ToggleState = ToggleState.On);
        program.Ui(() => Box<JallaLin.UI.FloatEditBox>("savePicturesQuality").Value = 7);
        Assert.True(program.Ui(() => model.SavePictures));
        Assert.Equal(7d, program.Ui(() => model.PicturesQuality));
        Assert.Equal(7d, Options.Instance["Model", "PicturesQuality"].Value);
    }
}
