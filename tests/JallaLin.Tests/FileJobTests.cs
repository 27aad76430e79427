using JallaLin;
using Xunit;

[Collection("Program")]
public class FileJobTests
{
    readonly ProgramFixture program;

    public FileJobTests(ProgramFixture program)
    {
        this.program = program;
    }

    [Fact]
    public void NewMakesAnEmptyActiveModel()
    {
        Model model = program.NewModel();
        Assert.Equal(0, program.Ui(() => model.Instances.Count));
    }
}
