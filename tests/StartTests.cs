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

    [Fact]
    public void SaveWithPetsOpensItsBoard()
    {
        string save = GameRun.NewSave();
        GameRun.WriteSave(save, "Finish_One_Stage", 4, 5000, "Doge1_3", "Doge1_3", null, "Doge1_2");
        string output = GameRun.Run(save, "wait 2", "screen", "quit");
        Assert.Matches(@"DogePlace_0/Doge\(Clone\) @", output);
        Assert.DoesNotMatch(@"DogePlace_1/Doge\(Clone\) @", output);
        Assert.Matches(@"DogePlace_2/Doge\(Clone\) @", output);
        Assert.Equal(4, GameRun.Last(output, @"TextLevel: (\d+)"));
        Assert.DoesNotContain("Exception", output);
    }
}
