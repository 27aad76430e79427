using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaLin;
using Telerik.WinControls.UI.Docking;
using Xunit;

/// <summary>
/// Jobs 82-83: object and material gathering save catalogue .kmo files with their thumbnails.
/// </summary>
[Collection("Program")]
public class GatheringJobTests : IDisposable
{
    readonly ProgramFixture program;
    readonly string folder = Path.Combine(Path.GetTempPath(), "jallalin-gather-" + Guid.NewGuid().ToString("N"));

    public GatheringJobTests(ProgramFixture program)
    {
        this.program = program;
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        program.Ui(() =>
        {
            ObjectGatheringWindow.Instance.DockState = DockState.Hidden;
            MaterialGatheringWindow.Instance.DockState = DockState.Hidden;
        });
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
            Object_ scene = model.Objects.New(), part = model.Objects.New();
            model.Call("Object", scene.Index, "Name", "'Box'");
            model.Objects.Current = scene;
            Instance instance = model.Instances.New(part);
            Material material = model.Materials.New();
            model.Call("Material", material.Index, "Name", "'Red'");
            model.Call("Instance", instance.Index, "Material", (Element)material);
            model.Materials.Current = material;
            program.Designer.PriberixSettings.PathWeb = folder;
        });
        // The windows collect the objects the model's lists hold once the player's change is polled.
        ProgramFixture.WaitFor(() => program.Ui(() => model.Objects.Count) == 2);
        return model;
    }

    void Save(object window, string enter, string file)
    {
        if (program.Ui(() => ((CustomToolWindow)window).DockState) == DockState.Hidden)
            program.Call(window, "menuItem_Click", null, none);
        program.Call(window, enter, null, none);
        var save = window.GetType().GetMethod("save_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        program.Designer.BeginInvoke((Action)(() => save.Invoke(window, new object[] { null, none })));
        ProgramFixture.AnswerFile(Path.Combine(folder, file));
    }

    [Fact]
    public void ObjectGatheringSavesTheCurrentObjectWithItsThumbnail()
    {
        NewScene();
        Save(ObjectGatheringWindow.Instance, "ObjectGatheringWindow_Enter", "Box.kmo");
        // The catalogue file and its thumbnail carry the OG file extension (_OBJ).
        string kmo = Path.Combine(folder, "Objects", "Box_OBJ.kmo");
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
}
