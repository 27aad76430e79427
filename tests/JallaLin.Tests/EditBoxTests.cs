using System.Windows.Forms;
using JallaLin.UI;
using Xunit;

/// <summary>
/// The numeric edit boxes the windows type into: what they take, clamp and show.
/// </summary>
[Collection("Program")]
public class EditBoxTests
{
    readonly ProgramFixture program;

    public EditBoxTests(ProgramFixture program)
    {
        this.program = program;
    }

    /// <summary>Types into a box of a form of its own and presses Enter; returns the ValueChanged count.</summary>
    int TypeIn(NumericEditBox box, string text)
    {
        int raised = 0;
        box.ValueChanged += (s, e) => raised++;
        UserSteps.Type(program, box, text);
        return raised;
    }

    [Fact]
    public void APercentBoxTakesTypedPercentsAndShowsThem()
    {
        FloatEditBox box = program.Ui(() => new FloatEditBox { Factor = 100, Suffix = "%" });
        Assert.Equal(1, TypeIn(box, "2.5"));
        Assert.Equal(0.025, program.Ui(() => box.Value), 9);
        Assert.Equal("2.5%", program.Ui(() => box.Text));
        // The suffix may be typed too; the same value again raises nothing.
        Assert.Equal(0, TypeIn(box, "2.5 %"));
    }

    [Fact]
    public void TypedValuesAreClampedAndRounded()
    {
        FloatEditBox ratio = program.Ui(() => new RatioEditBox { Maximum = 10 });
        TypeIn(ratio, "-3");
        Assert.Equal(0, program.Ui(() => ratio.Value));
        TypeIn(ratio, "25");
        Assert.Equal(10, program.Ui(() => ratio.Value));
        IntegerEditBox frames = program.Ui(() => new IntegerEditBox { Minimum = 1, Maximum = 50 });
        TypeIn(frames, "7.6");
        Assert.Equal(8, program.Ui(() => frames.Value));
        // Lowering the bound brings the value inside without an event.
        int raised = 0;
        frames.ValueChanged += (s, e) => raised++;
        program.Ui(() => frames.Maximum = 5);
        Assert.Equal(5, program.Ui(() => frames.Value));
        Assert.Equal(0, raised);
    }

    [Fact]
    public void TextThatIsNoNumberBringsBackTheLastValue()
    {
        DistanceEditBox box = program.Ui(() => new DistanceEditBox());
        TypeIn(box, "12.34567");
        Assert.Equal("12.346", program.Ui(() => box.Text));
        Assert.Equal(0, TypeIn(box, "abc"));
        Assert.Equal(12.34567, program.Ui(() => box.Value), 9);
        Assert.Equal("12.346", program.Ui(() => box.Text));
    }

    [Fact]
    public void StepsMoveInShownUnitsAndQuietValueRaisesNothing()
    {
        FloatEditBox box = program.Ui(() => new FloatEditBox { Factor = 100, Suffix = "%" });
        int raised = 0;
        box.ValueChanged += (s, e) => raised++;
        program.Call(box, "event_KeyDown", box, new KeyEventArgs(Keys.Up | Keys.Shift));
        Assert.Equal(0.1, program.Ui(() => box.Value), 9);
        program.Ui(() => box.QuietValue = 0.5);
        Assert.Equal("50%", program.Ui(() => box.Text));
        Assert.Equal(1, raised);
    }
}
