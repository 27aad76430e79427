/*
 * Tests of the object and instance jobs: the model tree's buttons make, copy, remove, destroy and
 * instance objects, the object and instance windows write typed values into the current object or
 * instance with undo steps, ribbon items transform, move and copy them, and drag-and-drop into the
 * view places instances and applies palette elements. ObjectSteps holds the steps the tests share;
 * every test starts from a fresh model through NewModel, and the scene left by the previous test
 * is first marked unmodified. Changes go through program.Ui or program.Call on the UI thread and
 * results are read back through the model's Call helpers, the tree and the saved scene text. Where
 * windows follow the model later, WaitFor polls for the expected state, and handlers that open
 * dialogs are queued with BeginInvoke so the fixture can answer them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JallaLin;
using JallaLin.UI;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Xunit;

/// <summary>
/// Steps shared by the object and hook jobs: a new model with objects made as the model tree's
/// New button makes them, the tree, the ribbon items and the saved scene.
/// </summary>
static class ObjectSteps
{
    /// <summary>
    /// The ribbon's New on a fresh model; the scene left by an earlier test is discarded as a user
    /// who answers the save prompt with Ignore would.
    /// </summary>
    internal static Model NewModel(ProgramFixture program)
    {
        // The null check covers the first test, when no model is active yet; the flag is cleared
        // only so that making the new model meets no save prompt.
        program.Ui(() => { if (Model.Active != null) Model.Active.Call("Model", "SetModified", "0"); });
        return program.NewModel();
    }

    /// <summary>A new model with count objects made by the model window's New button.</summary>
    internal static Model ModelWithObjects(ProgramFixture program, int count)
    {
        Model model = NewModel(program);
        // Each click adds one object; the tree fills on a later refresh, so the wait below checks
        // the top-level node count rather than trusting the clicks.
        for (int i = 0; i < count; i++)
            program.Call(ModelWindow.Instance, "new_Click", null, EventArgs.Empty);
        ProgramFixture.WaitFor(() => program.Ui(() => ModelWindow.Instance.tree.Nodes.Count) == count);
        return model;
    }

    /// <summary>Waits until the windows have followed the last change, as a user waits to see it.</summary>
    internal static void Settle(ProgramFixture program, Model model)
    {
        // ObjectsGetListVersion is a private field of the model compared with the object list's
        // current version; once they match the windows have seen the last list change, and the 300
        // ms pause gives their redraw time to finish.
        ProgramFixture.WaitFor(() => program.Ui(() => ProgramFixture.Field<int>(model, "ObjectsGetListVersion") == model.Objects.GetListVersion()));
        System.Threading.Thread.Sleep(300);
    }

    internal static RadTreeNode Node(ProgramFixture program, int i)
    {
        // Index i counts top-level nodes only; an instance shown under an object is reached
        // through that node's own Nodes.
        return program.Ui(() => ModelWindow.Instance.tree.Nodes[i]);
    }

    internal static void Select(ProgramFixture program, RadTreeNode node)
    {
        program.Ui(() => ModelWindow.Instance.tree.SelectedNode = node);
    }

    /// <summary>Picks a tree node and presses the Edit button: the node's object becomes current.</summary>
    internal static void Edit(ProgramFixture program, int i)
    {
        Select(program, Node(program, i));
        program.Call(ModelWindow.Instance, "edit_Click", null, EventArgs.Empty);
        // The panels follow the new current object on the player's next refresh.
        Model model = Model.Active;
        // The model is read before the wait so the lambda always compares against the same model,
        // and the private field current is checked by reference against object i.
        ProgramFixture.WaitFor(() => program.Ui(() => ProgramFixture.Field<Object_>(model.Objects, "current") == model.Objects[i]));
    }

    /// <summary>Clicks the item with the given tag in one of the ribbon's split buttons.</summary>
    internal static void ClickItem(ProgramFixture program, string split, Func<object, bool> tag)
    {
        // The split button is looked up by field name on the ribbon singleton; First throws if no
        // menu item has a matching Tag, which fails the calling test.
        RadSplitButtonElement button = ProgramFixture.Field<RadSplitButtonElement>(RibbonBar.Instance, split);
        program.Ui(() => button.Items.OfType<RadMenuItem>().First(i => tag(i.Tag)).PerformClick());
    }

    /// <summary>Saves the scene to a temp file and returns its text.</summary>
    internal static string Saved(ProgramFixture program, Model model)
    {
        // A unique name per call; the finally block deletes the file whether the save or the read
        // succeeds or not.
        string path = Path.Combine(Path.GetTempPath(), "i12_" + Guid.NewGuid().ToString("N") + ".kmo");
        try
        {
            // Save reports success as a bool, so a failed save stops the test here instead of at a
            // missing substring.
            Assert.True(program.Ui(() => model.Save(path)));
            return File.ReadAllText(path);
        }
        finally { File.Delete(path); }
    }

    internal static void Show(ProgramFixture program, ToolWindow window)
    {
        // The window is floated only when it is not already floating, so calling Show twice leaves
        // it where it is.
        program.Ui(() => { if (window.DockState != DockState.Floating) window.Float(System.Drawing.Rectangle.Empty); });
    }

    internal static void Hide(ProgramFixture program, ToolWindow window)
    {
        // Hidden is set in the finally blocks of the tests so the next test finds the window
        // closed.
        program.Ui(() => window.DockState = DockState.Hidden);
    }

    /// <summary>Types into a numeric box and presses Enter.</summary>
    internal static void Type(ProgramFixture program, NumericEditBox box, string text)
    {
        // In one step, so that no refresh of the window comes between the typing and the Enter.
        program.Ui(() =>
        {
            box.Text = text;
            // The box's private KeyDown handler is called with Enter instead of sending a key, so
            // the commit happens within the same UI step as the typing.
            program.Call(box, "event_KeyDown", box, new KeyEventArgs(Keys.Enter));
        });
    }

    internal static Vect3 V(ProgramFixture program, Model model, string cl, int i, string op)
    {
        // Runs operation op of class cl on item i and returns the vector, for example the
        // dimensions of object 0 or the position of instance 1.
        return program.Ui(() => model.CallVect3(cl, i, op));
    }

    internal static void Near(double x, double y, double z, Vect3 v)
    {
        // Compared to six decimal places, since the values come back from computed transforms.
        Assert.Equal(x, v.X, 6);
        Assert.Equal(y, v.Y, 6);
        Assert.Equal(z, v.Z, 6);
    }
}

/// <summary>
/// Shares the one program fixture with the other collection members and runs after them, never
/// beside them.
/// </summary>
[Collection("Program")]
public class ObjectJobTests
{
    readonly ProgramFixture program;

    public ObjectJobTests(ProgramFixture program)
    {
        this.program = program;
    }

    static T F<T>(object owner, string name)
    {
        return ProgramFixture.Field<T>(owner, name);
    }

    int Current(Model model, string cl)
    {
        // GetCurrent gives the index of the current item of class cl in the model.
        return program.Ui(() => model.CallIndex(cl, "GetCurrent"));
    }

    int Count(Model model, string cl)
    {
        return program.Ui(() => model.CallInt(cl, "GetCount"));
    }

    /// <summary>A model with two objects, the first current, and one instance of the second in it.</summary>
    Model ModelWithInstance()
    {
        // The result is Object 1 (index 0) holding one instance of Object 2 (index 1), which makes
        // Object 2 no longer top-level in the tree.
        Model model = ObjectSteps.ModelWithObjects(program, 2);
        ObjectSteps.Edit(program, 0);
        ObjectSteps.Select(program, ObjectSteps.Node(program, 1));
        // Editing object 0 first makes it the target, so the instance of the selected Object 2 is
        // created inside it.
        program.Call(ModelWindow.Instance, "create_Click", null, EventArgs.Empty);
        // Making the instance current lets the instance window and the ribbon's instance items act
        // on it.
        program.Ui(() => model.Call("Instance", "SetCurrent", "0"));
        ProgramFixture.WaitFor(() => program.Ui(() => model.Instances.Count) == 1);
        return model;
    }

    [Fact]
    public void EditPrevAndNextPickTheObjectFromTheTree()
    {
        Model model = ObjectSteps.ModelWithObjects(program, 3);
        // Objects are named Object 1, Object 2, Object 3 by position, so index 1 is Object 2.
        ObjectSteps.Edit(program, 1);
        Assert.Equal(1, Current(model, "Object"));
        program.Call(ModelWindow.Instance, "next_Click", null, EventArgs.Empty);
        Assert.Equal(2, Current(model, "Object"));
        program.Call(ModelWindow.Instance, "prev_Click", null, EventArgs.Empty);
        // From index 2, two presses of Prev reach index 0, and the tree selection and the view's
        // title follow the current object.
        program.Call(ModelWindow.Instance, "prev_Click", null, EventArgs.Empty);
        Assert.Equal(0, Current(model, "Object"));
        Assert.Same(ObjectSteps.Node(program, 0), program.Ui(() => ModelWindow.Instance.tree.SelectedNode));
        ProgramFixture.WaitFor(() => program.Ui(() => model.Control.Text) == "Object 1");
    }

    [Fact]
    public void NewCopyAndRemoveMakeAndTakeObjects()
    {
        Model model = ObjectSteps.ModelWithObjects(program, 2);
        ObjectSteps.Select(program, ObjectSteps.Node(program, 0));
        // The copy is appended at the end as index 2 with the suffix copy, so the tree grows from
        // 2 to 3 nodes.
        program.Call(ModelWindow.Instance, "copy_Click", null, EventArgs.Empty);
        ProgramFixture.WaitFor(() => program.Ui(() => ModelWindow.Instance.tree.Nodes.Count) == 3);
        Assert.Equal("Object 1 copy", program.Ui(() => ModelWindow.Instance.tree.Nodes[2].Text));
        ObjectSteps.Select(program, ObjectSteps.Node(program, 1));
        // Node 1 is Object 2; removing it leaves Object 1 and its copy, which the saved scene then
        // confirms.
        program.Call(ModelWindow.Instance, "remove_Click", null, EventArgs.Empty);
        ProgramFixture.WaitFor(() => program.Ui(() => ModelWindow.Instance.tree.Nodes.Count) == 2);
        string scene = ObjectSteps.Saved(program, model);
        Assert.Contains("Name=Object 1 copy", scene);
        Assert.DoesNotContain("Name=Object 2", scene);
    }

    [Fact]
    public void DestroyTakesTheObjectWithWhatItInstancesAndOtherTakesTheRest()
    {
        Model model = ObjectSteps.ModelWithObjects(program, 4);
        // Object 1 holds an instance of object 2; objects 3 and 4 stand alone.
        ObjectSteps.Edit(program, 0);
        ObjectSteps.Select(program, ObjectSteps.Node(program, 1));
        program.Call(ModelWindow.Instance, "create_Click", null, EventArgs.Empty);
        // The instance makes Object 2 a child of Object 1, so the tree shows 3 top-level nodes
        // instead of 4.
        ProgramFixture.WaitFor(() => program.Ui(() => ModelWindow.Instance.tree.Nodes.Count) == 3);
        ObjectSteps.Select(program, ObjectSteps.Node(program, 0));
        // Destroy takes Object 1 and the Object 2 it instances, leaving Objects 3 and 4: count 2.
        program.Call(ModelWindow.Instance, "destroy_Click", null, EventArgs.Empty);
        Assert.Equal(2, Count(model, "Object"));
        ProgramFixture.WaitFor(() => program.Ui(() => ModelWindow.Instance.tree.Nodes.Count) == 2);

        ObjectSteps.Select(program, ObjectSteps.Node(program, 1));
        // With Objects 3 and 4 left, node 1 is Object 4; Other removes every object but the
        // selected one, so only Object 4 remains at index 0.
        program.Call(ModelWindow.Instance, "other_Click", null, EventArgs.Empty);
        Assert.Equal(1, Count(model, "Object"));
        Assert.Equal("Object 4", program.Ui(() => model.CallStr("Object", 0, "Name")));
    }

    [Fact]
    public void PickableIsSetOnTheSubtreeAndClearedBelowOnly()
    {
        Model model = ModelWithInstance();
        ProgramFixture.WaitFor(() => program.Ui(() => ModelWindow.Instance.tree.Nodes.Count == 1 && ModelWindow.Instance.tree.Nodes[0].Nodes.Count == 1));
        // Both objects start not pickable, so the asserts that follow show only what the two
        // buttons did.
        program.Ui(() => { model.Call("Object", 0, "Pickable", false); model.Call("Object", 1, "Pickable", false); });
        // The selected node is the instance of Object 2 under Object 1; after Set Pickable both
        // objects report pickable.
        ObjectSteps.Select(program, program.Ui(() => ModelWindow.Instance.tree.Nodes[0].Nodes[0]));
        program.Call(ModelWindow.Instance, "setPickable_Click", null, EventArgs.Empty);
        Assert.True(program.Ui(() => model.CallBool("Object", 0, "Pickable") && model.CallBool("Object", 1, "Pickable")));

        ObjectSteps.Select(program, ObjectSteps.Node(program, 0));
        // Clear is pressed on the top node, Object 1, and afterwards neither object is pickable.
        program.Call(ModelWindow.Instance, "clearPickable_Click", null, EventArgs.Empty);
        Assert.False(program.Ui(() => model.CallBool("Object", 0, "Pickable") || model.CallBool("Object", 1, "Pickable")));
    }

    [Fact]
    public void ObjectWindowEditsTheCurrentObjectWithUndo()
    {
        Model model = ObjectSteps.ModelWithObjects(program, 1);
        ObjectWindow window = ObjectWindow.Instance;
        ObjectSteps.Show(program, window);
        try
        {
            ObjectSteps.Edit(program, 0);
            JallaLin.UI.TextBox name = F<JallaLin.UI.TextBox>(window, "name");
            ProgramFixture.WaitFor(() => program.Ui(() => name.Text) == "Object 1");
            // Three edits here (name, visible, shadows) make three undo steps, which is why
            // Undo(3) below returns to the starting state.
            program.Ui(() => name.Text = "Chair");
            program.Ui(() => F<JallaLin.UI.CheckBox>(window, "visible").ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off);
            program.Ui(() => F<JallaLin.UI.CheckBox>(window, "shadows").ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off);
            Assert.Equal("Chair", program.Ui(() => model.CallStr("Object", 0, "Name")));
            Assert.False(program.Ui(() => model.CallBool("Object", 0, "Visible") || model.CallBool("Object", 0, "CastShadows")));
            Assert.Contains("Name=Chair", ObjectSteps.Saved(program, model));

            program.Ui(() => Tracker.Instance.Undo(3));
            Assert.Equal("Object 1", program.Ui(() => model.CallStr("Object", 0, "Name")));
            Assert.True(program.Ui(() => model.CallBool("Object", 0, "Visible")));
        }
        finally { ObjectSteps.Hide(program, window); }
    }

    // The window shown from the status bar while an object is current loads it as it floats
    [Fact]
    public void ObjectWindowShownFromTheStatusBarShowsTheCurrentObject()
    {
        ObjectSteps.ModelWithObjects(program, 2);
        ObjectWindow window = ObjectWindow.Instance;
        // The window is hidden before the object is made current so that showing it from the menu
        // has to load the current object as it appears.
        ObjectSteps.Hide(program, window);
        ObjectSteps.Edit(program, 1);
        try
        {
            UserSteps.ShowFromMenu(program, window);
            JallaLin.UI.TextBox name = F<JallaLin.UI.TextBox>(window, "name");
            ProgramFixture.WaitFor(() => program.Ui(() => name.Text) == "Object 2");
            Assert.True(program.Ui(() => name.Enabled));
        }
        finally { ObjectSteps.Hide(program, window); }
    }

    [Fact]
    public void TypingASizeAsksAndRescalesTheObject()
    {
        Model model = ObjectSteps.ModelWithObjects(program, 1);
        ObjectWindow window = ObjectWindow.Instance;
        ObjectSteps.Show(program, window);
        try
        {
            ObjectSteps.Edit(program, 0);
            DistanceEditBox sizeX = F<DistanceEditBox>(window, "SizeX");
            // A new object starts at 100 on each axis, the size that the last undo in this test
            // returns to.
            ProgramFixture.WaitFor(() => program.Ui(() => sizeX.Value) == 100);
            ObjectSteps.Type(program, sizeX, "150");
            // The size handler asks with a modal message box, so it is queued with BeginInvoke and
            // the modal is answered from the test thread; 150 on X scales all three axes by 1.5,
            // from 100 to 150.
            program.Designer.BeginInvoke((Action)(() => program.Call(window, "ObjectSize_ValueChanged", sizeX, new KeyEventArgs(Keys.Return))));
            Assert.Equal("Object Parameters", program.AnswerModal(DialogResult.Yes));
            ObjectSteps.Near(150, 150, 150, ObjectSteps.V(program, model, "Object", 0, "GetDimensions"));

            // Answered No, the box shows the object's size again and nothing is scaled.
            ObjectSteps.Type(program, sizeX, "300");
            program.Designer.BeginInvoke((Action)(() => program.Call(window, "ObjectSize_ValueChanged", sizeX, new KeyEventArgs(Keys.Return))));
            // Answered No, nothing is scaled and no undo step is recorded, so the single Undo
            // below undoes the Yes rescale.
            program.AnswerModal(DialogResult.No);
            Assert.Equal(150, program.Ui(() => sizeX.Value), 6);
            ObjectSteps.Near(150, 150, 150, ObjectSteps.V(program, model, "Object", 0, "GetDimensions"));

            program.Ui(() => Tracker.Instance.Undo(1));
            ObjectSteps.Near(100, 100, 100, ObjectSteps.V(program, model, "Object", 0, "GetDimensions"));
        }
        finally { ObjectSteps.Hide(program, window); }
    }

    [Fact]
    public void ObjectButtonCentresAndRotatesTheObject()
    {
        Model model = ObjectSteps.ModelWithObjects(program, 1);
        ObjectSteps.Edit(program, 0);
        // Dimensions 10,20,30 and centre 5,5,5 give values that each ribbon item visibly changes.
        program.Ui(() => { model.Call("Object", 0, "Dimensions", "10,20,30"); model.Call("Object", 0, "SetCenter", "5,5,5"); });
        // Rotate X swaps the Y and Z extents: 10,20,30 becomes 10,30,20.
        ObjectSteps.ClickItem(program, "object_", t => "Rotate X".Equals(t));
        ObjectSteps.Near(10, 30, 20, ObjectSteps.V(program, model, "Object", 0, "GetDimensions"));
        // Center moves the object's centre from 5,5,5 to the origin.
        ObjectSteps.ClickItem(program, "object_", t => "Center".Equals(t));
        ObjectSteps.Near(0, 0, 0, ObjectSteps.V(program, model, "Object", 0, "GetCenter"));
    }

    [Fact]
    public void CreateInstanceFromTheTreeMenuOrByDragIntoTheView()
    {
        Model model = ModelWithInstance();
        // The instance refers to object index 1, Object 2, and the tree shows it under Object 1 by
        // that name.
        Assert.Equal(1, program.Ui(() => model.CallIndex("Instance", 0, "Object")));
        ProgramFixture.WaitFor(() => program.Ui(() => ModelWindow.Instance.tree.Nodes.Count == 1 && ModelWindow.Instance.tree.Nodes[0].Nodes.Count == 1));
        Assert.Equal("Object 2", program.Ui(() => ModelWindow.Instance.tree.Nodes[0].Nodes[0].Text));

        // The tree node of object 2 dragged into the view places a second instance.
        Object_ second = program.Ui(() => model.Objects[1]);
        // The drag carries a DropData wrapping Object 2 and drops at 100,100 with Link allowed;
        // the view's DragDrop handler is called directly.
        DragEventArgs drag = new DragEventArgs(new DataObject(new DropData(second)), 0, 100, 100, DragDropEffects.Link, DragDropEffects.Link);
        program.Call(model.Control, "event_DragDrop", model.Control, drag);
        Assert.Equal(2, Count(model, "Instance"));
        Assert.Contains("@Object/Instance", ObjectSteps.Saved(program, model));

        // Two undo steps remove the dropped instance and the one created from the tree menu,
        // leaving none.
        program.Ui(() => Tracker.Instance.Undo(2));
        Assert.Equal(0, Count(model, "Instance"));
    }

    [Fact]
    public void CopyMakesASecondInstanceThatUndoRemoves()
    {
        Model model = ModelWithInstance();
        // The copy repeats the source's position, so the new instance 1 is checked at 1,2,3.
        program.Ui(() => model.Call("Instance", 0, "Position", "1,2,3"));
        program.Call(RibbonBar.Instance, "instanceCopy_Click", null, EventArgs.Empty);
        Assert.Equal(2, Count(model, "Instance"));
        ObjectSteps.Near(1, 2, 3, ObjectSteps.V(program, model, "Instance", 1, "Position"));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(1, Count(model, "Instance"));
    }

    [Fact]
    public void DeleteButtonAndDeleteKeyRemoveTheInstanceUndoably()
    {
        Model model = ModelWithInstance();
        program.Ui(() => model.Call("Instance", 0, "Position", "4,5,6"));
        program.Call(RibbonBar.Instance, "instanceDelete_Click", null, EventArgs.Empty);
        // After the delete and its undo, the instance comes back with the same object reference
        // and position.
        Assert.Equal(0, Count(model, "Instance"));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(1, Count(model, "Instance"));
        Assert.Equal(1, program.Ui(() => model.CallIndex("Instance", 0, "Object")));
        ObjectSteps.Near(4, 5, 6, ObjectSteps.V(program, model, "Instance", 0, "Position"));

        // The Delete key in the view reaches the model as the player's KeyUp 46.
        program.Ui(() => model.Call("Instance", "SetCurrent", "0"));
        program.Call(model, "FireTell", program.Ui(() => model.Control.Handle), "KeyUp 46");
        Assert.Equal(0, Count(model, "Instance"));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(1, Count(model, "Instance"));
    }

    [Fact]
    public void AccessOpensTheInstancesObject()
    {
        Model model = ModelWithInstance();
        // The ribbon's object button makes the current instance's object, index 1, the current
        // object and the view's title follows.
        program.Call(RibbonBar.Instance, "instanceObject_Click", null, EventArgs.Empty);
        Assert.Equal(1, Current(model, "Object"));
        ProgramFixture.WaitFor(() => program.Ui(() => model.Control.Text) == "Object 2");
    }

    [Fact]
    public void InstanceToolsRecordTheirMovesForUndo()
    {
        Model model = ModelWithInstance();
        // The move tool is chosen by its Tools tag, so the tag test first checks the type before
        // the cast.
        ObjectSteps.ClickItem(program, "instanceMove", t => t is Tools && (Tools)t == Tools.InstanceHorizontalMove);
        int undo = program.Ui(() => Tracker.Instance.UndoCount);
        // Each DoAction of the move tool shifts the instance to X = 10 from the origin, and the
        // undo count rises by one.
        program.Ui(() => model.Call("Tool", "DoAction"));
        // The step is recorded as the tool starts; the player moves the instance after it.
        ProgramFixture.WaitFor(() => program.Ui(() => Tracker.Instance.UndoCount) == undo + 1 && Math.Abs(ObjectSteps.V(program, model, "Instance", 0, "Position").X - 10) < 1e-6);
        ObjectSteps.Near(10, 0, 0, ObjectSteps.V(program, model, "Instance", 0, "Position"));

        // The size tool is chosen by calling the ribbon's shared tool handler with the
        // instanceSize toggle as sender; one DoAction takes Size from 1 to 1.1.
        program.Call(RibbonBar.Instance, "toolButton_Click", F<JallaLin.UI.ToggleButtonElement>(RibbonBar.Instance, "instanceSize"), EventArgs.Empty);
        program.Ui(() => model.Call("Tool", "DoAction"));
        ProgramFixture.WaitFor(() => program.Ui(() => Tracker.Instance.UndoCount == undo + 2 && Math.Abs(model.CallReal("Instance", 0, "Size") - 1.1) < 1e-6));

        // Two undo steps undo the size change and then the move, back to Size 1 at the origin.
        program.Ui(() => Tracker.Instance.Undo(2));
        ObjectSteps.Near(0, 0, 0, ObjectSteps.V(program, model, "Instance", 0, "Position"));
        Assert.Equal(1, program.Ui(() => model.CallReal("Instance", 0, "Size")), 6);
    }

    /// <summary>The instance model with the instance window shown on its instance.</summary>
    Model ModelInInstanceWindow()
    {
        // The window is shown before the model is built, so it loads the instance as it becomes
        // current; the name box shows Object 2, the instance's object.
        ObjectSteps.Show(program, InstanceWindow.Instance);
        Model model = ModelWithInstance();
        JallaLin.UI.TextBox name = F<JallaLin.UI.TextBox>(InstanceWindow.Instance, "name");
        ProgramFixture.WaitFor(() => program.Ui(() => name.Text) == "Object 2");
        return model;
    }

    [Fact]
    public void InstanceWindowTypesTheInstancesParametersWithUndo()
    {
        Model model = ModelInInstanceWindow();
        InstanceWindow window = InstanceWindow.Instance;
        try
        {
            program.Ui(() => F<JallaLin.UI.TextBox>(window, "name").Text = "Leg");
            // Each typed box commits on Enter as its own step; with the name and the two
            // checkboxes this makes the seven steps that Undo(7) removes.
            ObjectSteps.Type(program, F<DistanceEditBox>(window, "y"), "7");
            // gam sets the third orientation component: 45 gives orientation 0,0,45.
            ObjectSteps.Type(program, F<FloatEditBox>(window, "gam"), "45");
            ObjectSteps.Type(program, F<FloatEditBox>(window, "size"), "2");
            // zScale is entered as a percentage: 50 gives a Z scale of 0.5 while X and Y stay at
            // 1.
            ObjectSteps.Type(program, F<FloatEditBox>(window, "zScale"), "50");
            program.Ui(() => F<JallaLin.UI.CheckBox>(window, "selectable").ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off);
            program.Ui(() => F<JallaLin.UI.CheckBox>(window, "frozen").ToggleState = Telerik.WinControls.Enumerations.ToggleState.On);

            Assert.Equal("Leg", program.Ui(() => model.CallStr("Instance", 0, "Name")));
            ObjectSteps.Near(0, 7, 0, ObjectSteps.V(program, model, "Instance", 0, "Position"));
            ObjectSteps.Near(0, 0, 45, ObjectSteps.V(program, model, "Instance", 0, "Orientation"));
            ObjectSteps.Near(1, 1, 0.5, ObjectSteps.V(program, model, "Instance", 0, "Scales"));
            Assert.Equal(2, program.Ui(() => model.CallReal("Instance", 0, "Size")), 6);
            Assert.True(program.Ui(() => model.CallBool("Instance", 0, "Frozen") && !model.CallBool("Instance", 0, "Selectable")));
            string scene = ObjectSteps.Saved(program, model);
            Assert.Contains("Position=0,7,0", scene);
            Assert.Contains("Frozen=1", scene);

            program.Ui(() => Tracker.Instance.Undo(7));
            Assert.Equal("Object 2", program.Ui(() => model.CallStr("Instance", 0, "Name")));
            ObjectSteps.Near(0, 0, 0, ObjectSteps.V(program, model, "Instance", 0, "Position"));
            Assert.Equal(1, program.Ui(() => model.CallReal("Instance", 0, "Size")), 6);
            Assert.False(program.Ui(() => model.CallBool("Instance", 0, "Frozen")));
        }
        finally { ObjectSteps.Hide(program, window); }
    }

    [Fact]
    public void InstanceWindowSetsTheMaterialMapping()
    {
        Model model = ModelInInstanceWindow();
        InstanceWindow window = InstanceWindow.Instance;
        try
        {
            // The material list is updated after New so the combo box can offer the new material.
            program.Ui(() => { model.Call("Material", "New"); model.Materials.Update(); });
            program.Ui(() => F<DropComboBox<Material>>(window, "material").SelectedElement = model.Materials[0]);
            Assert.Equal(0, program.Ui(() => model.CallIndex("Instance", 0, "Material")));
            // With a material set, the mapping boxes open for typing.
            ProgramFixture.WaitFor(() => program.Ui(() => F<DistanceEditBox>(window, "materialX").Enabled));
            ObjectSteps.Type(program, F<DistanceEditBox>(window, "materialX"), "3");
            // materialBet sets the second orientation component: 30 gives 0,30,0.
            ObjectSteps.Type(program, F<FloatEditBox>(window, "materialBet"), "30");
            ObjectSteps.Type(program, F<FloatEditBox>(window, "materialScale"), "4");
            program.Ui(() => F<JallaLin.UI.CheckBox>(window, "catchDragDrop").ToggleState = Telerik.WinControls.Enumerations.ToggleState.On);
            program.Ui(() => F<JallaLin.UI.CheckBox>(window, "globalReference").ToggleState = Telerik.WinControls.Enumerations.ToggleState.On);
            ObjectSteps.Near(3, 0, 0, ObjectSteps.V(program, model, "Instance", 0, "MaterialPosition"));
            ObjectSteps.Near(0, 30, 0, ObjectSteps.V(program, model, "Instance", 0, "MaterialOrientation"));
            Assert.Equal(4, program.Ui(() => model.CallReal("Instance", 0, "MaterialScale")), 6);
            Assert.True(program.Ui(() => model.CallBool("Instance", 0, "CatchMaterial") && model.CallBool("Instance", 0, "MaterialGlobalReference")));
            // Once the global reference box is on, the mapping box is disabled again, and the test
            // waits for that.
            ProgramFixture.WaitFor(() => program.Ui(() => !F<DistanceEditBox>(window, "materialX").Enabled));
            Assert.Contains("Material=0", ObjectSteps.Saved(program, model));

            // Six steps: the material, three mapping boxes and two checkboxes, after which the
            // instance has no material (-1).
            program.Ui(() => Tracker.Instance.Undo(6));
            Assert.Equal(-1, program.Ui(() => model.CallIndex("Instance", 0, "Material")));
        }
        finally { ObjectSteps.Hide(program, window); }
    }

    // Instance behaviour (the events page of the instance window)
    [Fact]
    public void InstanceWindowAttachesScriptsAndATooltip()
    {
        Model model = ModelInInstanceWindow();
        InstanceWindow window = InstanceWindow.Instance;
        try
        {
            // Two scripts so the chosen one has index 1, which tells it apart from an unset
            // default of 0.
            program.Ui(() => { model.Call("Script", "New"); model.Call("Script", "New"); model.Scripts.Update(); });
            DropComboBox<Script> click = F<DropComboBox<Script>>(window, "ClickBox");
            program.Ui(() => click.SelectedElement = model.Scripts[1]);
            Assert.Equal(1, program.Ui(() => model.CallIndex("Instance", 0, "OnClickScript")));
            program.Ui(() => F<JallaLin.UI.TextBox>(window, "tooltipbox").Text = "A leg");
            Assert.Equal("A leg", program.Ui(() => model.CallStr("Instance", 0, "Tooltip")));
            Assert.Contains("OnClickScript=1", ObjectSteps.Saved(program, model));

            // Emptying the combo box's text detaches the script, leaving index -1.
            program.Ui(() => click.Text = "");
            Assert.Equal(-1, program.Ui(() => model.CallIndex("Instance", 0, "OnClickScript")));
        }
        finally { ObjectSteps.Hide(program, window); }
    }

    [Fact]
    public void InstanceParametersGoOutAndComeBackAsXmlAndAsJavaScript()
    {
        Model model = ModelInInstanceWindow();
        InstanceWindow window = InstanceWindow.Instance;
        string path = Path.Combine(Path.GetTempPath(), "i12_" + Guid.NewGuid().ToString("N") + ".xml");
        try
        {
            program.Ui(() => { model.Call("Instance", 0, "Position", "1,2,3"); model.Call("Instance", 0, "Scales", "2,3,4"); model.Instances.Update(); });
            // Export opens a save file dialog, so it is queued and the fixture supplies the path.
            program.Designer.BeginInvoke((Action)(() => program.Call(window, "export_Click", null, EventArgs.Empty)));
            ProgramFixture.AnswerFile(path);
            Assert.Contains("<Position>1,2,3</Position>", File.ReadAllText(path));

            // The values are changed before import so the asserts below show that they came from
            // the file.
            program.Ui(() => { model.Call("Instance", 0, "Position", "9,9,9"); model.Call("Instance", 0, "Scales", "1,1,1"); });
            // An XML file as an editor saves it begins with a declaration.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + File.ReadAllText(path));
            program.Designer.BeginInvoke((Action)(() => program.Call(window, "import_Click", null, EventArgs.Empty)));
            ProgramFixture.AnswerFile(path);
            ObjectSteps.Near(1, 2, 3, ObjectSteps.V(program, model, "Instance", 0, "Position"));
            ObjectSteps.Near(2, 3, 4, ObjectSteps.V(program, model, "Instance", 0, "Scales"));

            // The handler opens a JavaScriptDialog and, once it is answered OK, the clipboard
            // holds the script with one Do call per parameter.
            program.Designer.BeginInvoke((Action)(() => program.Call(window, "javascript_Click", null, EventArgs.Empty)));
            program.Answer<JavaScriptDialog>(DialogResult.OK);
            string script = program.Ui(() => Clipboard.GetText());
            Assert.Contains("PriberixPlayer.Do(\"Instance Position 1,2,3\");", script);
        }
        finally { File.Delete(path); ObjectSteps.Hide(program, window); }
    }

    [Fact]
    public void PaletteElementsDroppedIntoTheViewApplyToTheScene()
    {
        Model model = ModelWithInstance();
        // A material and a red colour are made so that each can be dropped as a palette element.
        program.Ui(() => { model.Call("Material", "New"); model.Call("Color", "New"); model.Call("Color", 0, "RGB", "1,0,0"); });
        Material material = program.Ui(() => model.Materials[0]);
        JallaLin.Color color = program.Ui(() => model.Colors[0]);
        // A dropped material goes to the instance at the drop point, setting its Material to 0.
        program.Call(model.Control, "event_DragDrop", model.Control, new DragEventArgs(new DataObject(new DropData(material)), 0, 50, 50, DragDropEffects.Link, DragDropEffects.Link));
        Assert.Equal(0, program.Ui(() => model.CallIndex("Instance", 0, "Material")));

        // A dropped colour sets the background colour; carriage returns are stripped so the check
        // matches the saved text on any line ending.
        program.Call(model.Control, "event_DragDrop", model.Control, new DragEventArgs(new DataObject(new DropData(color)), 0, 50, 50, DragDropEffects.Link, DragDropEffects.Link));
        Assert.Equal(0, program.Ui(() => model.CallIndex("Background", "Color")));
        Assert.Contains("@Background\nColor=0", ObjectSteps.Saved(program, model).Replace("\r", ""));
        // Only the colour drop is undone, so the background colour returns to -1.
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(-1, program.Ui(() => model.CallIndex("Background", "Color")));
    }

    // The model tree: top-level objects only, instances beneath, numbered only where an object
    // occurs more than once under one parent, and a named instance shown by its name.
    [Fact]
    public void TheTreeShowsTopLevelObjectsWithTheirInstancesNamed()
    {
        Model model = ObjectSteps.ModelWithObjects(program, 3);
        ObjectSteps.Edit(program, 0);
        program.Ui(() =>
        {
            // Object 1 gets two instances of object index 1 and one of index 2; empty names make
            // the first two show their object's name, numbered because Object 2 occurs twice.
            model.Call("Instance", "New", "1"); model.Call("Instance", "New", "1"); model.Call("Instance", "New", "2");
            model.Call("Instance", 0, "Name", "''");
            model.Call("Instance", 1, "Name", "''");
            model.Call("Instance", 2, "Name", "'Lid'");
        });
        ProgramFixture.WaitFor(() => program.Ui(() => ModelWindow.Instance.tree.Nodes.Count == 1 && ModelWindow.Instance.tree.Nodes[0].Nodes.Count == 3));
        Assert.Equal(new[] { "Object 2 #1", "Object 2 #2", "Lid" }, program.Ui(() => ModelWindow.Instance.tree.Nodes[0].Nodes.Cast<RadTreeNode>().Select(n => n.Text).ToArray()));
        // TopLevel lists only Object 1, since Objects 2 and 3 now appear only as instances.
        Assert.Equal(new[] { "Object 1" }, program.Ui(() => model.Objects.TopLevel().Select(o => o.Name).ToArray()));

        // With one Object 2 instance left under Object 1, its node drops the number and shows
        // plain Object 2.
        program.Ui(() => model.Call("Instance", 1, "Delete"));
        ProgramFixture.WaitFor(() => program.Ui(() => ModelWindow.Instance.tree.Nodes[0].Nodes.Count) == 2);
        Assert.Equal("Object 2", program.Ui(() => ModelWindow.Instance.tree.Nodes[0].Nodes[0].Text));
    }

    // Instance XML: what Serialize writes Deserialize reads back, and a node of another kind is refused.
    [Fact]
    public void InstanceXmlRoundTripsAndRefusesOtherNodes()
    {
        Model model = ModelWithInstance();
        program.Ui(() =>
        {
            model.Call("Instance", "New", "1");
            model.Call("Instance", 0, "Orientation", "10,20,30.5");
            model.Call("Instance", 0, "Size", "0.1");
            model.Instances.Update();
            var doc = new System.Xml.XmlDocument();
            // Instance 0 is written into an element and read back into instance 1, copying
            // orientation 10,20,30.5 and size 0.1.
            model.Instances[1].Deserialize(model.Instances[0].Serialize(doc));
            // An element named Camera is refused with FormatException; the asserts run inside the
            // UI lambda so they execute on the UI thread.
            Assert.Throws<FormatException>(() => model.Instances[1].Deserialize(doc.CreateElement("Camera")));
        });
        ObjectSteps.Near(10, 20, 30.5, ObjectSteps.V(program, model, "Instance", 1, "Orientation"));
        Assert.Equal(0.1, program.Ui(() => model.CallReal("Instance", 1, "Size")));
    }

    // The copied JavaScript, run by a player, gives the instance its parameters again.
    [Fact]
    public void InstanceJavaScriptRecreatesTheInstance()
    {
        Model model = ModelWithInstance();
        program.Ui(() =>
        {
            model.Call("Instance", 0, "Position", "1,2,3");
            model.Call("Instance", 0, "Scales", "2,3,4");
            model.Call("Instance", 0, "Size", "5");
            model.Instances.Update();
            // EmitJavaScript with p gives one line per parameter in the form p.Do("Instance
            // Position 1,2,3");.
            string script = model.Instances[0].EmitJavaScript("p");
            model.Call("Instance", "New", "1");
            model.Call("Instance", "SetCurrent", "1");
            foreach (string line in script.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                model.Call(line.Substring("p.Do(\"".Length).Split(' ')[0], line.Substring("p.Do(\"".Length).TrimEnd(';', ')', '"').Split(' ')[1], line.TrimEnd(';', ')', '"').Split(' ')[2]);
        });
        ObjectSteps.Near(1, 2, 3, ObjectSteps.V(program, model, "Instance", 1, "Position"));
        ObjectSteps.Near(2, 3, 4, ObjectSteps.V(program, model, "Instance", 1, "Scales"));
        Assert.Equal(5, program.Ui(() => model.CallReal("Instance", 1, "Size")));
    }
}
