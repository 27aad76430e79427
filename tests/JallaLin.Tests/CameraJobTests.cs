/*
 * Drives the running program through its ribbon handlers, tools and camera window, and checks the
 * camera values that the model reports, using the tracker's undo count as the measure that each
 * user action adds exactly one undo step that restores the earlier state. Each test starts from
 * program.NewModel() and does all work with the program through program.Ui or program.Call. The
 * waiting helpers WaitFor, Drag and Settle cover results that arrive later than the call that
 * causes them. Tests that change settings shared by the whole program set them back in a finally
 * block, because every test runs against the same program.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using JallaLin;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Xunit;

/// <summary>
/// xUnit gives every test in the "Program" collection the same ProgramFixture and runs these tests
/// one after another, so state left by one test is seen by the next.
/// </summary>
[Collection("Program")]
public class CameraJobTests
{
    readonly ProgramFixture program;

    public CameraJobTests(ProgramFixture program)
    {
        this.program = program;
    }


    /// <summary>
    /// Position comes back as comma-joined text, "0,0,1000" for the default view, so tests compare
    /// it as a string rather than as numbers.
    /// </summary>
    string Position(Model m)
    {
        return program.Ui(() => m.CallStr("Camera", "Position"));
    }

    int UndoCount()
    {
        return program.Ui(() => Tracker.Instance.UndoCount);
    }

    /// <summary>
    /// A drag with the current tool, as the player reports it; waits until its undo step is closed.
    /// </summary>
    void Drag(Model m, int before)
    {
        program.Ui(() => m.Call("Tool", "DoAction"));
        // The undo count alone is not enough: the tracker's state must also read "Record" again
        // before the step counts as closed and the test may undo it.
        ProgramFixture.WaitFor(() => program.Ui(() => Tracker.Instance.UndoCount == before + 1 && ProgramFixture.Field<object>(Tracker.Instance, "state").ToString() == "Record"));
    }

    /// <summary>Waits until the tool signals the player sent have been handled on the UI thread.</summary>
    void Settle()
    {
        // This is a fixed wait, used where nothing observable changes that WaitFor could poll for.
        // Application.DoEvents then handles whatever has been queued on the UI thread by that
        // time.
        Thread.Sleep(400);
        program.Ui(() => Application.DoEvents());
    }

    [Fact]
    public void DefaultViewResetsTheCameraAsOneUndoStep()
    {
        Model m = program.NewModel();
        // The camera is moved away from the default first, so that the undo check below can tell
        // the old position from the reset one.
        program.Ui(() => m.Cameras[0].Position = new Vect3(1, 2, 3));
        int before = UndoCount();

        program.Call(RibbonBar.Instance, "defaultView_Click", null, EventArgs.Empty);
        Assert.Equal("0,0,1000", Position(m));
        Assert.Equal(before + 1, UndoCount());

        // Undoing that single step must restore 1,2,3, which shows the reset was recorded as one
        // step and not as several smaller ones.
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal("1,2,3", Position(m));
    }

    [Fact]
    public void DefaultViewTakesTheOptionsGlobalCamera()
    {
        Model m = program.NewModel();
        OptionsForm options = program.Ui(() => OptionsForm.Instance);
        var global = ProgramFixture.Field<RadCheckBox>(options, "camera_Global");
        // The checkbox and edit boxes belong to the single OptionsForm that every test shares, so
        // the finally block sets the global camera back to off. Otherwise later default-view tests
        // would get 5,6,7 instead of 0,0,1000.
        try
        {
            program.Ui(() =>
            {
                global.ToggleState = ToggleState.On;
                // QuietValue is used to set the boxes before the click reads them.
                ProgramFixture.Field<JallaLin.UI.FloatEditBox>(options, "camera_X").QuietValue = 5;
                ProgramFixture.Field<JallaLin.UI.FloatEditBox>(options, "camera_Y").QuietValue = 6;
                ProgramFixture.Field<JallaLin.UI.FloatEditBox>(options, "camera_Z").QuietValue = 7;
            });
            program.Call(RibbonBar.Instance, "defaultView_Click", null, EventArgs.Empty);
            Assert.Equal("5,6,7", Position(m));
        }
        finally
        {
            program.Ui(() => global.ToggleState = ToggleState.Off);
        }
    }

    [Fact]
    public void FitViewSendsFitToTheCamera()
    {
        Model m = program.NewModel();
        int version = program.Ui(() => m.Cameras[0].GetVersion());
        program.Call(RibbonBar.Instance, "fitViewToScene_Click", null, EventArgs.Empty);
        // Only a rise in the camera's version is checked, not where the camera ends up.
        Assert.True(program.Ui(() => m.Cameras[0].GetVersion()) > version);
    }

    [Fact]
    public void EveryCameraToolIsChosenAndItsDragIsOneUndoStep()
    {
        Model m = program.NewModel();
        // Each split button's menu items carry a Tools value in Tag. Clicking an item must make
        // that tool current, and its drag must add one step whose undo text contains the tool's
        // name.
        foreach (string button in new[] { "orbit", "rotate", "horizontalMove", "verticalMove", "zoom" })
        {
            var split = ProgramFixture.Field<RadSplitButtonElement>(RibbonBar.Instance, button);
            foreach (RadMenuItem item in program.Ui(() => split.Items.OfType<RadMenuItem>().ToList()))
            {
                program.Call(RibbonBar.Instance, "toolSplit_Click", item, EventArgs.Empty);
                Assert.Equal((Tools)item.Tag, program.Ui(() => m.Tool.Current));

                int before = UndoCount();
                // Position, field of view and front clip distance are joined into one string, so
                // that a single comparison after the undo covers every value a camera tool may
                // change.
                string camera = program.Ui(() => m.CallStr("Camera", "Position") + m.CallStr("Camera", "FieldOfView") + m.CallStr("Camera", "FrontClipDistance"));
                Drag(m, before);
                Assert.Contains(item.Tag.ToString(), program.Ui(() => Tracker.Instance.GetUndoAction(0)));

                program.Ui(() => Tracker.Instance.Undo(1));
                Assert.Equal(camera, program.Ui(() => m.CallStr("Camera", "Position") + m.CallStr("Camera", "FieldOfView") + m.CallStr("Camera", "FrontClipDistance")));
            }
        }
    }

    [Fact]
    public void InstanceToolRecordsTheCurrentInstanceAndNothingWithoutOne()
    {
        Model m = program.NewModel();
        var move = ProgramFixture.Field<RadSplitButtonElement>(RibbonBar.Instance, "instanceMove");
        program.Call(RibbonBar.Instance, "toolSplit_Click", program.Ui(() => move.Items.OfType<RadMenuItem>().First()), EventArgs.Empty);

        // A drag where no instance is current leaves no step and no open group behind.
        int before = UndoCount();
        // At this point the instance-move tool is chosen but no instance is current. Settle is
        // used instead of Drag because no step ever arrives for Drag to wait on.
        program.Ui(() => m.Call("Tool", "DoAction"));
        Settle();
        Assert.Equal(before, UndoCount());
        // The default-view reset afterwards must still add exactly one step, which is how the test
        // checks that the empty drag left no open group behind.
        program.Call(RibbonBar.Instance, "defaultView_Click", null, EventArgs.Empty);
        Assert.Equal(before + 1, UndoCount());

        Instance instance = program.Ui(() =>
        {
            Object_ scene = m.Objects.New(), part = m.Objects.New();
            m.Objects.Current = scene;
            Instance i = m.Instances.New(part);
            m.Instances.Current = i;
            return i;
        });
        // Once a Refresh has shown the new current object, the undo steps of the one before are dropped.
        ProgramFixture.WaitFor(() => program.Ui(() => ProgramFixture.Field<object>(m.Objects, "current") == m.Objects.Current));
        string position = program.Ui(() => m.CallStr("Instance", instance.Index, "Position"));
        before = UndoCount();
        Drag(m, before);
        // The drag must move the instance, and the single undo must put it back at the position
        // read before the drag.
        Assert.NotEqual(position, program.Ui(() => m.CallStr("Instance", instance.Index, "Position")));
        program.Ui(() => Tracker.Instance.Undo(1));
        Assert.Equal(position, program.Ui(() => m.CallStr("Instance", instance.Index, "Position")));
    }

    CameraWindow ShowCameraWindow()
    {
        CameraWindow window = program.Ui(() => CameraWindow.Instance);
        UserSteps.ShowFromMenu(program, window);
        return window;
    }

    [Fact]
    public void CameraWindowSendsTypedValuesAndShowsTheCamera()
    {
        Model m = program.NewModel();
        CameraWindow window = ShowCameraWindow();

        int before = UndoCount();
        // Typing 250 into the window's z box must reach the camera's position and be recorded as
        // one undo step.
        program.Ui(() => ProgramFixture.Field<JallaLin.UI.FloatEditBox>(window, "z").Value = 250);
        Assert.Equal(250, program.Ui(() => m.CallVect3("Camera", "Position").Z));
        Assert.Equal(before + 1, UndoCount());

        program.Ui(() => m.Call("Camera", "FieldOfView", 0.75));
        // A change made in the model shows up in the window only later, so the test waits for the
        // fieldOfView box to read 0.75.
        ProgramFixture.WaitFor(() => program.Ui(() => ProgramFixture.Field<JallaLin.UI.FloatEditBox>(window, "fieldOfView").Value) == 0.75);
    }

    [Fact]
    public void ClosingTheModelLeavesTheNextOneNoCameraStep()
    {
        program.NewModel();
        CameraWindow window = ShowCameraWindow();
        // The scale is changed through the camera window just before a new model is opened. The
        // check that follows shows that this step is not carried over into the new model's undo
        // history.
        program.Ui(() => ProgramFixture.Field<JallaLin.UI.FloatEditBox>(window, "scale").Value = 2);
        program.NewModel();
        Assert.Equal(0, UndoCount());
    }

    [Fact]
    public void CameraExportedAsXmlImportsBackAndCopiesAsJavaScript()
    {
        Model m = program.NewModel();
        CameraWindow window = program.Ui(() => CameraWindow.Instance);
        // The Guid in the file name keeps runs from writing to the same temporary file. The
        // finally block deletes the file even when an assertion fails.
        string path = Path.Combine(Path.GetTempPath(), "camera-" + Guid.NewGuid().ToString("N") + ".xml");
        try
        {
            // Stereo is turned on before the export and off before the import, so the import is
            // checked to restore the flag as well as the position.
            program.Ui(() => { m.Cameras[0].Position = new Vect3(1.5, -2, 3); m.Cameras[0].Stereo = true; });
            // Each click is queued with BeginInvoke instead of run through program.Call directly.
            // The test thread stays free to answer the file dialog that the click waits on, and
            // then waits for the file or the new position.
            program.Designer.BeginInvoke((Action)(() => program.Call(window, "export_Click", null, EventArgs.Empty)));
            ProgramFixture.AnswerFile(path);
            ProgramFixture.WaitFor(() => File.Exists(path));

            program.Ui(() => { m.Cameras[0].Position = new Vect3(0, 0, 0); m.Cameras[0].Stereo = false; });
            program.Designer.BeginInvoke((Action)(() => program.Call(window, "import_Click", null, EventArgs.Empty)));
            ProgramFixture.AnswerFile(path);
            ProgramFixture.WaitFor(() => program.Ui(() => m.CallStr("Camera", "Position")) == "1.5,-2,3");
            Assert.True(program.Ui(() => m.CallBool("Camera", "Stereo")));

            program.Designer.BeginInvoke((Action)(() => program.Call(window, "javascript_Click", null, EventArgs.Empty)));
            // The test accepts the JavaScriptDialog and then checks that the clipboard holds the
            // player command for the exported position.
            program.Answer<JavaScriptDialog>(DialogResult.OK);
            Assert.Contains("PriberixPlayer.Do(\"Camera Position 1.5,-2,3\");", program.Ui(() => Clipboard.GetText()));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void CameraXmlKeepsEveryValueAndRefusesAnotherElement()
    {
        Model m = program.NewModel();
        program.Ui(() =>
        {
            Camera c = m.Cameras[0];
            // Values such as 2e-7 and 61.25, together with flags set opposite to their defaults,
            // are chosen so that a value lost or rounded in the XML would change the compared
            // string.
            c.Position = new Vect3(0.1, 2e-7, -3); c.Orientation = new Vect3(0.5, 1, 0);
            c.FieldOfView = 0.3; c.Scale = 2.5; c.EyesSeparation = 61.25; c.FrontClipDistance = 0.01;
            c.Perspective = false; c.FrontClipPlane = true; c.Stereo = true;
            XmlDocument doc = new XmlDocument();
            XmlNode node = c.Serialize(doc);
            string before = m.CallStr("Camera", "Position") + m.CallStr("Camera", "Orientation") + c.FieldOfView + c.Scale + c.EyesSeparation + c.FrontClipDistance + c.Perspective + c.FrontClipPlane + c.Stereo;

            // Every value is overwritten with a different one before Deserialize, so each value in
            // the final comparison can only have come from the XML node.
            c.Position = new Vect3(9, 9, 9); c.Orientation = new Vect3(9, 9, 9);
            c.FieldOfView = 1; c.Scale = 1; c.EyesSeparation = 1; c.FrontClipDistance = 1;
            c.Perspective = true; c.FrontClipPlane = false; c.Stereo = false;
            c.Deserialize(node);
            c.Poll();
            Assert.Equal(before, m.CallStr("Camera", "Position") + m.CallStr("Camera", "Orientation") + c.FieldOfView + c.Scale + c.EyesSeparation + c.FrontClipDistance + c.Perspective + c.FrontClipPlane + c.Stereo);

            // Handing Deserialize an element of another name, here Light, must throw
            // FormatException rather than read it as a camera.
            Assert.Throws<FormatException>(() => c.Deserialize(doc.CreateElement("Light")));
        });
    }
}
