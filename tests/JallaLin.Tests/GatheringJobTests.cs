/*
 * Drives the object and material gathering windows, which write the model's current element, or
 * every one of them, into a catalogue under the designer's PathWeb folder. NewScene builds the
 * model and points PathWeb at the test's own temporary folder. Open shows a window and runs its
 * Enter handler, and Save then queues save_Click and answers the file chooser. A chosen name such
 * as Box.kmo comes out as Objects/Box_OBJ.kmo beside Objects/Box_OBJ.jpg; materials go under
 * Materials with _MAT. Dispose hides both windows, sets them back to saving the current element,
 * and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaLin;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Xunit;

/// <summary>
/// Object and material gathering save catalogue .kmo files with their thumbnails.
/// </summary>
[Collection("Program")]
public class GatheringJobTests : IDisposable
{
    readonly ProgramFixture program;
    /// <summary>
    /// A fresh folder for every test; the gathering saves land here because NewScene makes it the
    /// PathWeb folder.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "jallalin-gather-" + Guid.NewGuid().ToString("N"));

    public GatheringJobTests(ProgramFixture program)
    {
        this.program = program;
        Directory.CreateDirectory(folder);
    }

    /// <summary>
    /// Hiding the windows makes the next test's Open show them again through their menu item. The
    /// radio choice is reset because the windows are single instances, so a save-all choice would
    /// carry into the next test, and the folder goes with everything saved into it.
    /// </summary>
    public void Dispose()
    {
        program.Ui(() =>
        {
            ObjectGatheringWindow.Instance.DockState = DockState.Hidden;
            MaterialGatheringWindow.Instance.DockState = DockState.Hidden;
        });
        Choose(ObjectGatheringWindow.Instance, "SaveCurrentObjectCheck");
        Choose(MaterialGatheringWindow.Instance, "SaveCurrentMaterialCheck");
        Directory.Delete(folder, true);
    }

    static readonly EventArgs none = EventArgs.Empty;

    /// <summary>
    /// A model with one named object, current, holding one instance of a second object with a
    /// material, as gathering finds them.
    /// </summary>
    Model NewScene()
    {
        Model model = program.NewModel();
        program.Ui(() =>
        {
            // Current is set to scene before Instances.New, so the instance of part is made in
            // scene.
            Object_ scene = model.Objects.New(), part = model.Objects.New();
            // String values go through Call with single quotes around them.
            model.Call("Object", scene.Index, "Name", "'Box'");
            model.Objects.Current = scene;
            Instance instance = model.Instances.New(part);
            Material material = model.Materials.New();
            model.Call("Material", material.Index, "Name", "'Red'");
            // The material is handed to the instance as an Element.
            model.Call("Instance", instance.Index, "Material", (Element)material);
            model.Materials.Current = material;
            // The catalogue's Objects and Materials folders are made under this path.
            program.Designer.PriberixSettings.PathWeb = folder;
        });
        // The windows collect the objects the model's lists hold once the player's change is polled.
        ProgramFixture.WaitFor(() => program.Ui(() => model.Objects.Count) == 2);
        return model;
    }

    void Open(object window, string enter)
    {
        // menuItem_Click is sent only while the window is hidden, so a window already showing is
        // not sent it again; the Enter handler runs every time.
        if (program.Ui(() => ((CustomToolWindow)window).DockState) == DockState.Hidden)
            program.Call(window, "menuItem_Click", null, none);
        program.Call(window, enter, null, none);
    }

    /// <summary>The user picks one of the two radio buttons, which turns the other off.</summary>
    void Choose(object window, string on)
    {
        program.Ui(() => ProgramFixture.Field<RadRadioButton>(window, on).ToggleState = ToggleState.On);
    }

    void Save(object window, string enter, string file)
    {
        Open(window, enter);
        // Without DeclaredOnly or a walk up the classes, save_Click is found only if the window's
        // own class declares it, since a base class's private method is not returned.
        var save = window.GetType().GetMethod("save_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // Queued so the test thread can answer the file chooser that save_Click opens.
        program.Designer.BeginInvoke((Action)(() => save.Invoke(window, new object[] { null, none })));
        // The name given is the one typed into the chooser; the file written gets the _OBJ or _MAT
        // ending in the catalogue folder.
        ProgramFixture.AnswerFile(Path.Combine(folder, file));
    }

    [Fact]
    public void ObjectGatheringSavesTheCurrentObjectWithItsThumbnail()
    {
        NewScene();
        Save(ObjectGatheringWindow.Instance, "ObjectGatheringWindow_Enter", "Box.kmo");
        // The catalogue file and its thumbnail carry the OG file extension (_OBJ).
        string kmo = Path.Combine(folder, "Objects", "Box_OBJ.kmo");
        // Only the thumbnail is waited for; the .kmo is read right after, taken as complete once
        // the thumbnail exists.
        ProgramFixture.WaitFor(() => File.Exists(Path.Combine(folder, "Objects", "Box_OBJ.jpg")));
        string text = File.ReadAllText(kmo);
        Assert.StartsWith("KMO-TEXT", text);
        Assert.Contains("Box", text);
    }

    [Fact]
    public void MaterialGatheringSavesTheCurrentMaterialWithItsThumbnail()
    {
        NewScene();
        Save(MaterialGatheringWindow.Instance, "MaterialGatheringWindow_Enter", "Red.kmo");
        string kmo = Path.Combine(folder, "Materials", "Red_MAT.kmo");
        ProgramFixture.WaitFor(() => File.Exists(kmo) && File.Exists(Path.Combine(folder, "Materials", "Red_MAT.jpg")));
        System.Threading.Thread.Sleep(200);
        string text = File.ReadAllText(kmo);
        Assert.StartsWith("KMO-TEXT", text);
        Assert.Contains("Red", text);
    }

    [Fact]
    public void ObjectGatheringStepsThroughTheObjectsAndSavesThemAll()
    {
        Model model = NewScene();
        // A third object, Co#ne, is top-level like Box, since it is placed in no other object.
        program.Ui(() => model.Call("Object", model.Objects.New().Index, "Name", "'Co#ne'"));
        ProgramFixture.WaitFor(() => program.Ui(() => model.Objects.Count) == 3);
        ObjectGatheringWindow window = ObjectGatheringWindow.Instance;
        Open(window, "ObjectGatheringWindow_Enter");
        // The window's private Loaded field is polled until it turns true, before any stepping.
        ProgramFixture.WaitFor(() => ProgramFixture.Field<bool>(window, "Loaded"));
        // Reads the name of the object the preview model holds as current.
        Func<string> shown = () => program.Ui(() => window.ObjectGatheringModel.CallStr("Object", window.ObjectGatheringModel.CallIndex("Object", "GetCurrent"), "Name"));
        // Box and Co#ne are the top-level objects; Next and Previous load each into the preview.
        program.Call(window, "next_Click", null, none);
        Assert.Equal("Co#ne", shown());
        program.Call(window, "previous_Click", null, none);
        Assert.Equal("Box", shown());

        Choose(window, "SaveAllObjectsNodesCheck");
        // With save-all chosen, the name All.kmo becomes a subfolder Objects/All holding one _OBJ
        // file and thumbnail per top-level object.
        Save(window, "ObjectGatheringWindow_Enter", "All.kmo");
        // A '#' in a file name is reported with the object's name.
        string warned = null;
        // The warning is a modal WarningForm; it is waited for before being answered so its text
        // can be read.
        ProgramFixture.WaitFor(() => Application.OpenForms.OfType<WarningForm>().Any(form => form.Modal));
        program.Answer<WarningForm>(DialogResult.OK, form => warned = ProgramFixture.Field<RadTextBox>(form, "warningTextBox").Text);
        // The text must end with the object's name, with trailing whitespace allowed.
        Assert.Matches("name = Co#ne\\s*$", warned);
        Assert.Equal("Box", shown());
        string all = Path.Combine(folder, "Objects", "All");
        Assert.Contains("Name=Box", File.ReadAllText(Path.Combine(all, "Box_OBJ.kmo")));
        // Each file holds only its own object: the Co#ne file does not name Box.
        Assert.DoesNotContain("Name=Box", File.ReadAllText(Path.Combine(all, "Co#ne_OBJ.kmo")));
        // The object whose name raised the warning is still saved, thumbnail included.
        Assert.True(File.Exists(Path.Combine(all, "Box_OBJ.jpg")) && File.Exists(Path.Combine(all, "Co#ne_OBJ.jpg")));

        // Refresh loads the object made current in the main view.
        program.Ui(() => model.Objects.Current = model.Objects[2]);
        program.Call(window, "refresh_Click", null, none);
        Assert.Equal("Co#ne", shown());
    }

    [Fact]
    public void MaterialGatheringStepsThroughTheMaterialsAndSavesThemAll()
    {
        Model model = NewScene();
        UserSteps.Pace();
        program.Ui(() => model.Call("Material", model.Materials.New().Index, "Name", "'Blue'"));
        ProgramFixture.WaitFor(() => program.Ui(() => model.Materials.Count) == 2);
        MaterialGatheringWindow window = MaterialGatheringWindow.Instance;
        Open(window, "MaterialGatheringWindow_Enter");
        ProgramFixture.WaitFor(() => ProgramFixture.Field<bool>(window, "Loaded"));
        // The preview's instances show the material stepped to.
        Func<string> shown = () => program.Ui(() =>
        {
            Model preview = window.MaterialGatheringModel;
            preview.Objects.Current = preview.Objects[0];
            // Lists the material names of every instance in the preview's first object, joined by
            // commas; with one instance the result is a single name.
            return string.Join(",", Enumerable.Range(0, preview.CallInt("Instance", "GetCount")).Select(k => preview.CallStr("Material", preview.CallIndex("Instance", k, "Material"), "Name")));
        });
        program.Call(window, "next_Click", null, none);
        Assert.Equal("Blue", shown());
        program.Call(window, "previous_Click", null, none);
        Assert.Equal("Red", shown());

        Choose(window, "SaveAllMaterialsCheck");
        Save(window, "MaterialGatheringWindow_Enter", "All.kmo");
        // Unlike objects, every material is written straight into Materials, with no subfolder
        // named after the chosen file.
        string materials = Path.Combine(folder, "Materials");
        ProgramFixture.WaitFor(() => File.Exists(Path.Combine(materials, "Blue_MAT.kmo")));
        // The dummy objects used for saving are gone again.
        Assert.Equal(2, program.Ui(() => model.CallInt("Object", "GetCount")));
        // Each material file carries only its own material.
        Assert.Contains("Name=Red", File.ReadAllText(Path.Combine(materials, "Red_MAT.kmo")));
        Assert.DoesNotContain("Name=Red", File.ReadAllText(Path.Combine(materials, "Blue_MAT.kmo")));
        Assert.True(File.Exists(Path.Combine(materials, "Red_MAT.jpg")) && File.Exists(Path.Combine(materials, "Blue_MAT.jpg")));
    }

    [Fact]
    public void GatheringWritesThePasswordAndMetadataOptionsIntoTheSavedFiles()
    {
        // The gathering options are statics read at save time. Both windows get a password, rights
        // and a creator, and the finally block clears them since they outlive the test.
        OptionsForm.checkPWDOG_bool = OptionsForm.checkPWDMG_bool = true;
        OptionsForm.pwdBoxOG_string = OptionsForm.pwdBoxMG_string = "secret";
        OptionsForm.copyrightsBoxOG_string = OptionsForm.copyrightsBoxMG_string = "(c) Jalla";
        OptionsForm.creatorBoxOG_string = OptionsForm.creatorBoxMG_string = "Lin";
        try
        {
            NewScene();
            Save(ObjectGatheringWindow.Instance, "ObjectGatheringWindow_Enter", "Box.kmo");
            Save(MaterialGatheringWindow.Instance, "MaterialGatheringWindow_Enter", "Red.kmo");
            foreach (string kmo in new[] { Path.Combine(folder, "Objects", "Box_OBJ.kmo"), Path.Combine(folder, "Materials", "Red_MAT.kmo") })
            {
                ProgramFixture.WaitFor(() => File.Exists(kmo));
                program.Ui(() => { }); // the save is through
                string text = File.ReadAllText(kmo);
                // The file carries a 16-digit lowercase hexadecimal hash, not the password's own
                // text.
                Assert.Matches("OwnerPasswordHash=[0-9a-f]{16}\n", text);
                Assert.Contains("Metadata.Rights=(c) Jalla\n", text);
                Assert.Contains("Metadata.Creator=Lin\n", text);
            }
        }
        finally
        {
            OptionsForm.checkPWDOG_bool = OptionsForm.checkPWDMG_bool = false;
            OptionsForm.pwdBoxOG_string = OptionsForm.pwdBoxMG_string = OptionsForm.copyrightsBoxOG_string = OptionsForm.copyrightsBoxMG_string = OptionsForm.creatorBoxOG_string = OptionsForm.creatorBoxMG_string = "";
        }
    }
}
