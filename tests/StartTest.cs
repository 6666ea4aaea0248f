using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void FirstStartShowsMainScreenAndHelp()
    {
        Boot();
        Assert.True(IsOpen("UGUI_NewMain"), Screen());
        Assert.True(IsOpen("UGUI_Help"), Screen());
    }
}
