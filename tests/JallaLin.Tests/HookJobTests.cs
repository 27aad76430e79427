/*
 * Checks the hook and hot-element tools of an object. The ribbon's display toggles must reach the
 * model's View flags, and the ribbon's creation items and the lists' Create methods must place
 * parent hooks, child hooks, hot spots and hot segments from the current object's centre and
 * dimensions. Each change in the four editing windows must be one undo step. Most tests start from
 * a box with half dimensions 5, 2 and 3 around (1, 2, 3), so its faces lie at x -4 and 6, y 0 and
 * 4, z 0 and 6. Every edit and undo is followed by ObjectSteps.Settle, so the windows catch up
 * before the next step.
 */
using System;
using System.Linq;
using JallaLin;
using JallaLin.UI;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Xunit;

[Collection("Program")]
public class HookJobTests
{
    readonly ProgramFixture program;

    public HookJobTests(ProgramFixture program)
    {
        this.program = program;
    }

    /// <summary>
    /// Passes the lookup of the named field to ProgramFixture.Field.
    /// </summary>
    static T F<T>(object owner, string name)
    {
        return ProgramFixture.Field<T>(owner, name);
    }

    /// <summary>
    /// Number of elements of the named class in the model, read on the UI thread.
    /// </summary>
    int Count(Model model, string cl)
    {
        return program.Ui(() => model.CallInt(cl, "GetCount"));
    }

    /// <summary>
    /// A new model whose one object, the current one, is a box 10 x 4 x 6 centred at (1, 2, 3).
    /// </summary>
    Model ModelWithBox()
    {
        Model model = ObjectSteps.ModelWithObjects(program, 1);
        ObjectSteps.Edit(program, 0);
        // Dimensions are set before the centre, both as comma-separated text.
        program.Ui(() => { model.Call("Object", 0, "Dimensions", "10,4,6"); model.Call("Object", 0, "SetCenter", "1,2,3"); });
        ObjectSteps.Settle(program, model);
        return model;
    }

    /// <summary>
    /// Waits until the window lists the model's elements and shows the i-th one's name in its name
    /// box, as a user waits to see it.
    /// </summary>
    void Shown(ToolWindow window, Model model, string cl, int i)
    {
        // Both conditions are read in one UI call, so the list count and the name box are compared
        // at the same moment.
        ProgramFixture.WaitFor(() => program.Ui(() => F<PaletteListBox>(window, "list").Items.Count == model.CallInt(cl, "GetCount")
            && F<TextBox>(window, "name").Text == model.CallStr(cl, i, "Name")));
    }

    /// <summary>Shows the window floating and clicks its i-th row once it is listed.</summary>
    void Pick(ToolWindow window, Model model, string cl, int i)
    {
        ObjectSteps.Show(program, window);
        PaletteListBox list = F<PaletteListBox>(window, "list");
        ProgramFixture.WaitFor(() => program.Ui(() => list.Items.Count == model.CallInt(cl, "GetCount")));
        // Selecting the row stands for the click; Shown then waits for the name box to follow.
        program.Ui(() => list.SelectedIndex = i);
        Shown(window, model, cl, i);
    }

    /// <summary>
    /// Each edit is followed by the wait for the windows to follow it, as a user sees one change
    /// before making the next.
    /// </summary>
    void Typed(Model model, NumericEditBox box, string text)
    {
        ObjectSteps.Type(program, box, text);
        ObjectSteps.Settle(program, model);
    }

    void Undo(Model model, int steps)
    {
        // One Tracker.Undo call takes back that many steps at once.
        program.Ui(() => Tracker.Instance.Undo(steps));
        ObjectSteps.Settle(program, model);
    }

    [Fact]
    public void DisplayTogglesShowAndHideHooksSpotsAndSegments()
    {
        Model model = ObjectSteps.NewModel(program);
        // The ribbon's field names and the View flags pair up by index.
        string[] toggles = { "parentHooksVisible", "childHooksVisible", "hotSpotsVisible", "hotSegmentsVisible" };
        string[] views = { "ParentHooksVisible", "ChildHooksVisible", "HotSpotsVisible", "HotSegmentsVisible" };
        for (int i = 0; i < 4; i++)
        {
            RadToggleButtonElement toggle = F<RadToggleButtonElement>(RibbonBar.Instance, toggles[i]);
            program.Ui(() => toggle.ToggleState = ToggleState.On);
            // The flag's name serves as the failure message.
            Assert.True(program.Ui(() => model.CallBool("View", views[i])), views[i]);
            program.Ui(() => toggle.ToggleState = ToggleState.Off);
            Assert.False(program.Ui(() => model.CallBool("View", views[i])), views[i]);
        }
        // The next model shows them as they were left: hot spots on, hot segments off.
        program.Ui(() => F<RadToggleButtonElement>(RibbonBar.Instance, "hotSpotsVisible").ToggleState = ToggleState.On);
        Model next = ObjectSteps.NewModel(program);
        ProgramFixture.WaitFor(() => program.Ui(() => next.CallBool("View", "HotSpotsVisible")));
        Assert.False(program.Ui(() => next.CallBool("View", "HotSegmentsVisible")));
        // Turned off again so later tests start with hot spots hidden.
        program.Ui(() => F<RadToggleButtonElement>(RibbonBar.Instance, "hotSpotsVisible").ToggleState = ToggleState.Off);
    }

    [Fact]
    public void ParentHookIsCreatedOnTheChosenEdgeAndUndone()
    {
        Model model = ModelWithBox();
        // The Right item's RightTop choice keeps x at the centre and puts y and z at their highs:
        // (1, 2 + 2, 3 + 3) = (1, 4, 6).
        ObjectSteps.ClickItem(program, "parentHooksRight", t => Creation.RightTop.Equals(t));
        Assert.Equal(1, Count(model, "ParentHook"));
        ObjectSteps.Near(1, 4, 6, ObjectSteps.V(program, model, "ParentHook", 0, "Position"));
        ObjectSteps.Near(90, 270, 0, ObjectSteps.V(program, model, "ParentHook", 0, "Orientation"));
        // The hook is written into the saved text under the object.
        Assert.Contains("@Object/ParentHook", ObjectSteps.Saved(program, model));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(0, Count(model, "ParentHook"));
    }

    [Fact]
    public void ChildHookIsCreatedOnTheChosenSideAndUndone()
    {
        Model model = ModelWithBox();
        ObjectSteps.ClickItem(program, "childHooksTopBottom", t => Creation.Bottom.Equals(t));
        // Bottom keeps x and y at the centre and lowers z by half the height: 3 - 3 = 0.
        ObjectSteps.Near(1, 2, 0, ObjectSteps.V(program, model, "ChildHook", 0, "Position"));
        ObjectSteps.Near(0, 180, 0, ObjectSteps.V(program, model, "ChildHook", 0, "Orientation"));
        Assert.Contains("@Object/ChildHook", ObjectSteps.Saved(program, model));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(0, Count(model, "ChildHook"));
    }

    [Fact]
    public void HotSpotsAreCreatedFourOrEightASideInOneUndoStep()
    {
        Model model = ModelWithBox();
        // Four spots on the front face, x = 1 + 5 = 6; the first is the corner with y and z at
        // their highs.
        ObjectSteps.ClickItem(program, "hotSpots4", t => Creation.Front.Equals(t));
        Assert.Equal(4, Count(model, "HotSpot"));
        ObjectSteps.Near(6, 4, 6, ObjectSteps.V(program, model, "HotSpot", 0, "Position"));
        // All adds eight more as one step for the whole batch, so a single Undo returns to four.
        ObjectSteps.ClickItem(program, "hotSpots4", t => Creation.All.Equals(t));
        Assert.Equal(12, Count(model, "HotSpot"));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(4, Count(model, "HotSpot"));

        // Eight spots on the top face, again taken back by one Undo.
        ObjectSteps.ClickItem(program, "hotSpots8", t => Creation.Top.Equals(t));
        Assert.Equal(12, Count(model, "HotSpot"));
        Assert.Contains("@Object/HotSpot", ObjectSteps.Saved(program, model));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(4, Count(model, "HotSpot"));
    }

    [Fact]
    public void HotSegmentsAreCreatedOnEdgesOrAroundFaces()
    {
        Model model = ModelWithBox();
        // Corners 2 and 3 make one segment from (6, 0, 0) to (6, 4, 0), the front face's bottom
        // edge.
        ObjectSteps.ClickItem(program, "hotSegmentsFrontBack", t => t is int[] && ((int[])t).SequenceEqual(new[] { 2, 3 }));
        ObjectSteps.Near(6, 0, 0, ObjectSteps.V(program, model, "HotSegment", 0, "Start"));
        ObjectSteps.Near(6, 4, 0, ObjectSteps.V(program, model, "HotSegment", 0, "End"));
        // The item whose tag holds eight corner numbers, with 1 and 5 as its second pair, makes
        // four segments, and one Undo removes them together.
        ObjectSteps.ClickItem(program, "hotSegments4", t => t is int[] && ((int[])t).Length == 8 && ((int[])t)[2] == 1 && ((int[])t)[3] == 5);
        Assert.Equal(5, Count(model, "HotSegment"));
        Assert.Contains("@Object/HotSegment", ObjectSteps.Saved(program, model));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(1, Count(model, "HotSegment"));
    }

    [Fact]
    public void ParentHooksWindowEditsCopiesAndDeletesHooksWithUndo()
    {
        Model model = ModelWithBox();
        ParentHooksWindow window = ParentHooksWindow.Instance;
        ObjectSteps.Show(program, window);
        UserSteps.Click(program, window, "new_Click");
        Shown(window, model, "ParentHook", 0);
        Typed(model, F<IntegerEditBox>(window, "class_"), "7");
        Typed(model, F<DistanceEditBox>(window, "y"), "5");
        // class_ sets Class, y the position's y and bet the orientation's second angle, as the
        // copy's values below show.
        Typed(model, F<FloatEditBox>(window, "bet"), "45");
        program.Ui(() => F<TextBox>(window, "name").Text = "Top hook");
        ObjectSteps.Settle(program, model);
        UserSteps.Click(program, window, "copy_Click");
        // The copy takes the name with " copy" added and every value of the original.
        Assert.Equal("Top hook copy", program.Ui(() => model.CallStr("ParentHook", 1, "Name")));
        Assert.Equal(7, program.Ui(() => model.CallInt("ParentHook", 1, "Class")));
        ObjectSteps.Near(0, 5, 0, ObjectSteps.V(program, model, "ParentHook", 1, "Position"));
        ObjectSteps.Near(0, 45, 0, ObjectSteps.V(program, model, "ParentHook", 1, "Orientation"));
        // Picking the copy makes it the hook that delete removes; picking is no undo step.
        Pick(window, model, "ParentHook", 1);
        UserSteps.Click(program, window, "delete_Click");
        ObjectSteps.Settle(program, model);
        Assert.Equal(1, Count(model, "ParentHook"));

        // Steps in order: new, class, y, bet, name, copy, delete. Undoing two takes back the
        // delete and the copy, leaving one hook; each later Undo reverts one value in reverse
        // order until the new hook itself goes.
        Undo(model, 2);
        Assert.Equal(1, Count(model, "ParentHook"));
        Undo(model, 1);
        Assert.NotEqual("Top hook", program.Ui(() => model.CallStr("ParentHook", 0, "Name")));
        Undo(model, 1);
        ObjectSteps.Near(0, 0, 0, ObjectSteps.V(program, model, "ParentHook", 0, "Orientation"));
        Undo(model, 1);
        ObjectSteps.Near(0, 0, 0, ObjectSteps.V(program, model, "ParentHook", 0, "Position"));
        Undo(model, 1);
        Assert.Equal(0, program.Ui(() => model.CallInt("ParentHook", 0, "Class")));
        Undo(model, 1);
        Assert.Equal(0, Count(model, "ParentHook"));
    }

    [Fact]
    public void NameAndClassBoxesKeepTheHeightOfALineOfText()
    {
        foreach (ToolWindow window in new ToolWindow[] { ParentHooksWindow.Instance, ChildHooksWindow.Instance, HotSpotsWindow.Instance, HotSegmentsWindow.Instance })
        {
            ObjectSteps.Show(program, window);
            foreach (string name in new[] { "name", "class_" })
            {
                System.Windows.Forms.Control box = F<System.Windows.Forms.Control>(window, name);
                // The failure message names the window and the box.
                Assert.True(program.Ui(() => box.Height > box.Font.Height), window.Text + " " + name);
            }
        }
    }

    [Fact]
    public void ChildHooksWindowEditsAHookAndItsMovesWithUndo()
    {
        Model model = ModelWithBox();
        ChildHooksWindow window = ChildHooksWindow.Instance;
        // A Top child hook sits at (1, 2, 6), which the x, y and z boxes must show once it is
        // picked.
        ObjectSteps.ClickItem(program, "childHooksTopBottom", t => Creation.Top.Equals(t));
        Pick(window, model, "ChildHook", 0);
        ObjectSteps.Near(1, 2, 6, program.Ui(() => new Vect3(F<DistanceEditBox>(window, "x").Value, F<DistanceEditBox>(window, "y").Value, F<DistanceEditBox>(window, "z").Value)));
        Typed(model, F<IntegerEditBox>(window, "class_"), "3");
        Typed(model, F<DistanceEditBox>(window, "x"), "2");
        // alp is the orientation's first angle, giving (90, 0, 0).
        Typed(model, F<FloatEditBox>(window, "alp"), "90");
        // Each move toggle is its own undo step and is settled before the next.
        program.Ui(() => F<JallaLin.UI.CheckBox>(window, "xMoves").ToggleState = ToggleState.On);
        ObjectSteps.Settle(program, model);
        program.Ui(() => F<JallaLin.UI.CheckBox>(window, "yMoves").ToggleState = ToggleState.On);
        ObjectSteps.Settle(program, model);
        Assert.Equal(3, program.Ui(() => model.CallInt("ChildHook", 0, "Class")));
        ObjectSteps.Near(2, 2, 6, ObjectSteps.V(program, model, "ChildHook", 0, "Position"));
        ObjectSteps.Near(90, 0, 0, ObjectSteps.V(program, model, "ChildHook", 0, "Orientation"));
        Assert.True(program.Ui(() => model.CallBool("ChildHook", 0, "XMoves") && model.CallBool("ChildHook", 0, "YMoves")));

        // Steps in order: create, class, x, alp, xMoves, yMoves. One Undo clears yMoves alone, two
        // more clear xMoves and the angle, and the last two restore x = 1 and class 0.
        Undo(model, 1);
        Assert.False(program.Ui(() => model.CallBool("ChildHook", 0, "YMoves")));
        Assert.True(program.Ui(() => model.CallBool("ChildHook", 0, "XMoves")));
        Undo(model, 2);
        Assert.False(program.Ui(() => model.CallBool("ChildHook", 0, "XMoves")));
        ObjectSteps.Near(0, 0, 0, ObjectSteps.V(program, model, "ChildHook", 0, "Orientation"));
        Undo(model, 2);
        ObjectSteps.Near(1, 2, 6, ObjectSteps.V(program, model, "ChildHook", 0, "Position"));
        Assert.Equal(0, program.Ui(() => model.CallInt("ChildHook", 0, "Class")));
    }

    [Fact]
    public void HotSpotsWindowEditsCopiesAndDeletesSpotsWithUndo()
    {
        Model model = ModelWithBox();
        HotSpotsWindow window = HotSpotsWindow.Instance;
        ObjectSteps.Show(program, window);
        UserSteps.Click(program, window, "new_Click");
        Shown(window, model, "HotSpot", 0);
        Typed(model, F<IntegerEditBox>(window, "class_"), "4");
        Typed(model, F<DistanceEditBox>(window, "z"), "6");
        UserSteps.Click(program, window, "copy_Click");
        Assert.Equal(4, program.Ui(() => model.CallInt("HotSpot", 1, "Class")));
        // The copy keeps class 4 and z = 6, with the new spot's x and y at zero.
        ObjectSteps.Near(0, 0, 6, ObjectSteps.V(program, model, "HotSpot", 1, "Position"));
        Pick(window, model, "HotSpot", 1);
        UserSteps.Click(program, window, "delete_Click");
        ObjectSteps.Settle(program, model);
        Assert.Equal(1, Count(model, "HotSpot"));

        // Steps in order: new, class, z, copy, delete. Undone from the delete back, the count goes
        // to 2 and then to 1 before the values revert.
        Undo(model, 1);
        Assert.Equal(2, Count(model, "HotSpot"));
        Undo(model, 1);
        Assert.Equal(1, Count(model, "HotSpot"));
        Undo(model, 1);
        ObjectSteps.Near(0, 0, 0, ObjectSteps.V(program, model, "HotSpot", 0, "Position"));
        Undo(model, 1);
        Assert.Equal(0, program.Ui(() => model.CallInt("HotSpot", 0, "Class")));
    }

    [Fact]
    public void HotSegmentsWindowEditsClassStartAndEndWithUndo()
    {
        Model model = ModelWithBox();
        HotSegmentsWindow window = HotSegmentsWindow.Instance;
        // One front-bottom segment from (6, 0, 0) to (6, 4, 0); class, the start's y and the end's
        // z are then typed.
        ObjectSteps.ClickItem(program, "hotSegmentsFrontBack", t => t is int[] && ((int[])t).SequenceEqual(new[] { 2, 3 }));
        Pick(window, model, "HotSegment", 0);
        Typed(model, F<IntegerEditBox>(window, "class_"), "2");
        Typed(model, F<DistanceEditBox>(window, "yStart"), "1");
        Typed(model, F<DistanceEditBox>(window, "zEnd"), "5");
        Assert.Equal(2, program.Ui(() => model.CallInt("HotSegment", 0, "Class")));
        // Only the typed coordinates move: the start's y goes from 0 to 1 and the end's z from 0
        // to 5.
        ObjectSteps.Near(6, 1, 0, ObjectSteps.V(program, model, "HotSegment", 0, "Start"));
        ObjectSteps.Near(6, 4, 5, ObjectSteps.V(program, model, "HotSegment", 0, "End"));

        // Undone in reverse: the end, then the start, then the class.
        Undo(model, 1);
        ObjectSteps.Near(6, 4, 0, ObjectSteps.V(program, model, "HotSegment", 0, "End"));
        Undo(model, 1);
        ObjectSteps.Near(6, 0, 0, ObjectSteps.V(program, model, "HotSegment", 0, "Start"));
        Undo(model, 1);
        Assert.Equal(0, program.Ui(() => model.CallInt("HotSegment", 0, "Class")));
    }

    // ParentHookList.Create (and ChildHookList.Create, its copy): every side, edge and corner
    // from the object's centre and half its dimensions; a choice it has no place for stays at
    // the centre.
    [Fact]
    public void HookPlacesFollowTheObjectsCentreAndDimensions()
    {
        Model model = ModelWithBox();
        // Each row gives a choice, the expected position and the expected orientation; for Back, x
        // is 1 - 5 = -4 while y and z stay at 2 and 3.
        var expected = new[]
        {
            Tuple.Create(Creation.Top, new Vect3(1, 2, 6), new Vect3(0, 0, 0)),
            Tuple.Create(Creation.Bottom, new Vect3(1, 2, 0), new Vect3(0, 180, 0)),
            Tuple.Create(Creation.Left, new Vect3(1, 0, 3), new Vect3(270, 270, 0)),
            Tuple.Create(Creation.LeftTop, new Vect3(1, 0, 6), new Vect3(270, 270, 0)),
            Tuple.Create(Creation.LeftBottom, new Vect3(1, 0, 0), new Vect3(270, 270, 0)),
            Tuple.Create(Creation.Right, new Vect3(1, 4, 3), new Vect3(90, 270, 0)),
            Tuple.Create(Creation.RightBottom, new Vect3(1, 4, 0), new Vect3(90, 270, 0)),
            Tuple.Create(Creation.Front, new Vect3(6, 2, 3), new Vect3(0, 270, 0)),
            Tuple.Create(Creation.FrontTop, new Vect3(6, 2, 6), new Vect3(0, 270, 0)),
            Tuple.Create(Creation.FrontBottom, new Vect3(6, 2, 0), new Vect3(0, 270, 0)),
            Tuple.Create(Creation.Back, new Vect3(-4, 2, 3), new Vect3(180, 270, 0)),
            Tuple.Create(Creation.BackTop, new Vect3(-4, 2, 6), new Vect3(180, 270, 0)),
            Tuple.Create(Creation.BackBottom, new Vect3(-4, 2, 0), new Vect3(180, 270, 0)),
            Tuple.Create(Creation.All, new Vect3(1, 2, 3), new Vect3(0, 0, 0)),
        };
        foreach (var e in expected)
        {
            // Every Create adds its hook to the model, which is why the final count equals the
            // table's length.
            ParentHook parent = program.Ui(() => model.ParentHooks.Create(e.Item1));
            ChildHook child = program.Ui(() => model.ChildHooks.Create(e.Item1));
            // The parent and the child hook are checked against the same row.
            foreach (Vect3[] got in new[] { new[] { parent.Position, parent.Orientation }, new[] { child.Position, child.Orientation } })
            {
                ObjectSteps.Near(e.Item2.X, e.Item2.Y, e.Item2.Z, got[0]);
                ObjectSteps.Near(e.Item3.X, e.Item3.Y, e.Item3.Z, got[1]);
            }
        }
        Assert.Equal(expected.Length, Count(model, "ParentHook"));
    }

    // HotSpotList.Create4 takes the four corners of a face, Create8 its corners and edge
    // midpoints in turn around it; each face lies half a dimension from the centre.
    [Fact]
    public void HotSpotsLieOnTheCornersAndEdgeMidpointsOfTheFace()
    {
        Model model = ModelWithBox();
        // Each face names the axis it is flat on (0 x, 1 y, 2 z) and its side; Back's plane is x =
        // 1 + (-1) × 5 = -4.
        var faces = new[]
        {
            Tuple.Create(Creation.Top, 2, 1.0), Tuple.Create(Creation.Bottom, 2, -1.0),
            Tuple.Create(Creation.Left, 1, -1.0), Tuple.Create(Creation.Right, 1, 1.0),
            Tuple.Create(Creation.Front, 0, 1.0), Tuple.Create(Creation.Back, 0, -1.0),
        };
        double[] centre = { 1, 2, 3 }, half = { 5, 2, 3 };
        foreach (var face in faces)
        {
            HotSpot[] four = program.Ui(() => model.HotSpots.Create4(face.Item1));
            HotSpot[] eight = program.Ui(() => model.HotSpots.Create8(face.Item1));
            Assert.Equal(4, four.Length);
            for (int i = 0; i < 8; i++)
            {
                double[] p = { eight[i].Position.X, eight[i].Position.Y, eight[i].Position.Z };
                // Every spot lies on the face's plane, to six decimal places.
                Assert.Equal(centre[face.Item2] + face.Item3 * half[face.Item2], p[face.Item2], 6);
                // Even places are corners (both other axes on the box's surface), odd places edge
                // midpoints (one of them at the centre).
                int onSurface = Enumerable.Range(0, 3).Count(a => a != face.Item2 && Math.Abs(Math.Abs(p[a] - centre[a]) - half[a]) < 1e-9);
                Assert.Equal(i % 2 == 0 ? 2 : 1, onSurface);
                // The eight's corners come at even places in the four's order, so eight[2] matches
                // four[1].
                if (i % 2 == 0)
                    ObjectSteps.Near(p[0], p[1], p[2], four[i / 2].Position);
            }
            // The four corners are all different.
            Assert.Equal(4, eight.Select(s => s.Position.ToString()).Where((_, i) => i % 2 == 0).Distinct().Count());
        }
        // Six faces, each with 4 + 8 spots, make 72.
        Assert.Equal(72, Count(model, "HotSpot"));
    }

    // HotSegmentList.Create reads the corner numbers in pairs: each segment runs from one corner
    // of the bounding box to the other.
    [Fact]
    public void HotSegmentsRunBetweenTheBoxCornersGiven()
    {
        Model model = ModelWithBox();
        // The pairs (0, 6) and (4, 0) give two segments. Corner 0 is (6, 4, 6), the high corner,
        // corner 6 is (-4, 0, 0), the low one, and corner 4 is (-4, 4, 6).
        HotSegment[] segments = program.Ui(() => model.HotSegments.Create(new[] { 0, 6, 4, 0 }));
        Assert.Equal(2, segments.Length);
        ObjectSteps.Near(6, 4, 6, segments[0].Start);
        ObjectSteps.Near(-4, 0, 0, segments[0].End);
        ObjectSteps.Near(-4, 4, 6, segments[1].Start);
        ObjectSteps.Near(6, 4, 6, segments[1].End);
        // Read back through the model, the second segment has the same start as the object Create
        // returned.
        ObjectSteps.Near(-4, 4, 6, ObjectSteps.V(program, model, "HotSegment", 1, "Start"));
    }
}
