using System;
using System.Linq;
using System.Windows.Forms;
using JallaLin;
using Telerik.WinControls.UI;
using Xunit;

[Collection("Program")]
public class UndoTests : IDisposable
{
    readonly ProgramFixture program;
    readonly Tracker tracker = Tracker.Instance;

    public UndoTests(ProgramFixture program)
    {
        this.program = program;
    }

    public void Dispose()
    {
        program.Ui(() => Options.Instance["Tracker", "LevelsTemp"].Value = 10);
        FileJobTests.CloseActive(program);
    }

    /// <summary>The materials palette's Rename, answering the name dialog with name.</summary>
    void Rename(string name)
    {
        FileJobTests.Begin(program, MaterialPalette.Instance, "rename_Click", null, EventArgs.Empty);
        program.Answer<NameDialog>(DialogResult.OK, d => d.SelectedName = name);
        ProgramFixture.WaitFor(() => program.Ui(() => Model.Active.CallStr("Material", 0, "Name")) == name);
    }

    Model NewWithMaterial()
    {
        Model model = FileJobTests.New(program);
        program.Call(MaterialPalette.Instance, "new_Click", null, EventArgs.Empty);
        return model;
    }

    double Depth(Model model)
    {
        return program.Ui(() => model.CallReal("Background", "BackPlaneDepth"));
    }

    /// <summary>Sets the background depth in the player and records it, as a property window does.</summary>
    void SetDepth(Model model, double value)
    {
        program.Ui(() =>
        {
            double old = model.CallReal("Background", "BackPlaneDepth");
            model.Call("Background", "BackPlaneDepth", value);
            tracker.Record("Background", "BackPlaneDepth", old, value);
        });
    }

    [Fact]
    public void RenameFromThePaletteRenamesTheElementAsOneUndoStep()
    {
        Model model = NewWithMaterial();
        string before = program.Ui(() => model.CallStr("Material", 0, "Name"));
        Rename("Oak");
        Assert.Equal("Oak", program.Ui(() => model.Materials[0].Name));
        Assert.Equal("Material[0] Name " + before, program.Ui(() => tracker.GetUndoAction(0)));
        program.Ui(() => tracker.Undo(1));
        Assert.Equal(before, program.Ui(() => model.CallStr("Material", 0, "Name")));
    }

    [Fact]
    public void TheQuickAccessButtonsUndoAndRedoOneOrSeveralSteps()
    {
        Model model = NewWithMaterial();
        Rename("A");
        Rename("B");
        RadSplitButtonElement undo = ProgramFixture.Field<RadSplitButtonElement>(RibbonBar.Instance, "undo");
        RadSplitButtonElement redo = ProgramFixture.Field<RadSplitButtonElement>(RibbonBar.Instance, "redo");

        // The third entry of the undo menu undoes three steps: both renames and the new material.
        program.Ui(() => undo.Items[2].PerformClick());
        Assert.Equal(0, program.Ui(() => model.CallInt("Material", "GetCount")));
        Assert.Equal(3, tracker.RedoCount);

        // The second entry of the redo menu brings back the material and its first name.
        program.Ui(() => redo.Items[1].PerformClick());
        Assert.Equal("A", program.Ui(() => model.CallStr("Material", 0, "Name")));
        // The default items carry Ctrl+Y and Ctrl+Z and do one step each.
        Assert.Contains(program.Ui(() => redo.DefaultItem.Shortcuts.ToArray()), s => s.Modifiers == Keys.Control && s.KeyMappings[0] == Keys.Y);
        program.Ui(() => redo.DefaultItem.PerformClick());
        Assert.Equal("B", program.Ui(() => model.CallStr("Material", 0, "Name")));
        Assert.Contains(program.Ui(() => undo.DefaultItem.Shortcuts.ToArray()), s => s.Modifiers == Keys.Control && s.KeyMappings[0] == Keys.Z);
        program.Ui(() => undo.DefaultItem.PerformClick());
        Assert.Equal("A", program.Ui(() => model.CallStr("Material", 0, "Name")));
    }

    [Fact]
    public void TheLevelsOptionKeepsOnlyTheNewestSteps()
    {
        Model model = FileJobTests.New(program);
        SetDepth(model, 1);
        SetDepth(model, 2);
        SetDepth(model, 3);
        Assert.Equal(3, tracker.UndoCount);

        // A smaller depth drops the oldest steps at once; later steps push out the oldest.
        program.Ui(() => Options.Instance["Tracker", "LevelsTemp"].Value = 2);
        Assert.Equal(2, tracker.UndoCount);
        SetDepth(model, 4);
        Assert.Equal(2, tracker.UndoCount);
        program.Ui(() => tracker.Undo(2));
        Assert.Equal(2, Depth(model));
        Assert.Equal(0, tracker.UndoCount);
        Assert.Equal(2, tracker.RedoCount);
        program.Ui(() => tracker.Redo(2));
        Assert.Equal(4, Depth(model));
    }

    [Fact]
    public void AGroupIsUndoneAndRedoneAsOneStep()
    {
        Model model = FileJobTests.New(program);
        SetDepth(model, 1);

        // A multi action: two changes, one step, undone newest first.
        program.Ui(() => tracker.BeginMulti("both"));
        SetDepth(model, 2);
        program.Ui(() =>
        {
            model.Call("Background", "BackPlaneLuminosity", 0.5);
            tracker.Record("Background", "BackPlaneLuminosity", 1.0, 0.5);
            tracker.EndMulti();
        });
        Assert.Equal(2, tracker.UndoCount);
        program.Ui(() => tracker.Undo(1));
        Assert.Equal(1, Depth(model));
        Assert.Equal(1.0, program.Ui(() => model.CallReal("Background", "BackPlaneLuminosity")));
        program.Ui(() => tracker.Redo(1));
        Assert.Equal(2, Depth(model));

        // An empty group leaves no step.
        program.Ui(() => { tracker.BeginMulti("none"); tracker.EndMulti(); });
        Assert.Equal(2, tracker.UndoCount);

        // Between Begin and End the changes of a drag merge into one step, first old to last new.
        program.Ui(() => tracker.Begin());
        SetDepth(model, 5);
        SetDepth(model, 6);
        program.Ui(() => tracker.End());
        Assert.Equal(3, tracker.UndoCount);
        program.Ui(() => tracker.Undo(1));
        Assert.Equal(2, Depth(model));
    }

    [Fact]
    public void ObjectStepsAreDroppedWhenTheCurrentObjectChangesAndAllOnClose()
    {
        string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jl-undo-" + Guid.NewGuid().ToString("N") + ".kmo");
        System.IO.File.WriteAllText(path, "KMO-TEXT 1\n@Object\nName=first\n@Object\nName=second\n");
        Model model = FileJobTests.Open(program, path);
        SetDepth(model, 3);
        program.Ui(() => tracker.RecordObject("Instance", 0, "Frozen", false, true));
        Assert.Equal(2, tracker.UndoCount);

        // The model's refresh sees the new current object and drops the object-level step.
        program.Ui(() => model.Objects.Current = model.Objects[1]);
        ProgramFixture.WaitFor(() => tracker.UndoCount == 1);
        Assert.StartsWith("Background BackPlaneDepth", program.Ui(() => tracker.GetUndoAction(0)));

        FileJobTests.CloseActive(program);
        Assert.Equal(0, tracker.UndoCount + tracker.RedoCount);
        System.IO.File.Delete(path);
    }
}
