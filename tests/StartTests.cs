/*
 * Checks starting: a new save begins stage one with 2,000 money and level 1. A second start loads
 * the save instead of starting a new game, and a truncated save starts a new game again. A
 * Japanese system language names the pets in Japanese.
 */
using System;
using System.IO;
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

        // A save cut off mid-JSON cannot be read, so the next start is a new game with 2,000
        // again.
        File.WriteAllText(Path.Combine(save, "GameSave.dat"), "{\"StageDatas\":[");
        string corrupt = GameRun.Run(save, "wait 2", "screen", "quit");
        Assert.Contains("New Game", corrupt);
        Assert.Equal(2000, GameRun.Last(corrupt, @"TextMoney: ([\d,]+)"));
    }

    [Fact]
    public void AJapaneseDeviceNamesThePetsInJapanese()
    {
        // Sets the system-language variable before the run. Merging two Doge1_2 makes a Doge1_3,
        // whose new-pet tip shows the Japanese name.
        string output = GameRun.Run(MergeTests.Save(1, 0, "Doge1_2", "Doge1_2", "Doge1_2"), _ => Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Japanese"),
            "wait 1", MergeTests.Merge, "wait 2", "screen", "quit");
        Assert.Contains("TipsNewDoge/TextName: コーギー", output);
    }
}
