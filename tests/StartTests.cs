using Xunit;

public class StartTests
{
    [Fact]
    public void NewSaveReachesStageOneAndSecondStartLoadsIt()
    {
        string save = GameRun.NewSave();
        string first = GameRun.Run(save, "wait 2", "screen", "quit");
        Assert.Contains("TextNowDoge1Cost: 100", first);
        Assert.Equal(2000, GameRun.Last(first, @"TextMoney: ([\d,]+)"));
        Assert.Equal(1, GameRun.Last(first, @"TextLevel: (\d+)"));
        Assert.Contains("New Game", first);

        string second = GameRun.Run(save, "wait 1", "screen", "quit");
        Assert.DoesNotContain("New Game", second);
    }
}
