/*
 * Checks timed spawns: a box of a level chosen from a range below the best pet arrives about
 * fifteen seconds in and opens on tap. It also checks that none come before the first stage ends.
 * With a full board, only the rabbit appears; each tap on it pays, and it leaves after five taps.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SpawnTests
{
    /// <summary>
    /// Counts blue boxes on a screen's text.
    /// </summary>
    private static int Boxes(string screen) => Regex.Matches(screen, @"BoxBlue\(Clone\) @").Count;

    [Fact]
    public void BoxOfACloneTableLevelComesAfterFifteenSecondsAndOpensOnTap()
    {
        // Best pet 7: CloneTable levels 2 to 4; place 3, the only free one, takes the box.
        string save = MergeTests.Save(1, 0, "Doge1_7", "Doge1_7", "Doge1_6", "Doge1_5");
        // The log is split after each wait: at 14.5 s no box, after 200 s more a box on place 3,
        // and after the tap none.
        string[] parts = GameRun.Run(save, "wait 14.5", "screen", "wait 200", "screen", "tap DogePlace_3/Doge(Clone)", "wait 1", "screen", "quit")
            .Split("waited");
        Assert.Equal(0, Boxes(parts[1]));
        Assert.Matches(@"DogePlace_3/Doge\(Clone\)/BoxBlue\(Clone\) @", parts[2]);
        Assert.Equal(0, Boxes(parts[3]));
        // The pet saved on place 3 must be level 2, 3 or 4.
        Assert.Matches("^Doge1_[2-4]$", MergeTests.Pet(save, 3));
    }

    [Fact]
    public void NoTimedSpawnBeforeTheFirstStageEnds()
    {
        string save = GameRun.NewSave("s9_Fuse", 1, 0, "Doge1_3", "Doge1_3");
        string output = GameRun.Run(save, "wait 200", "screen", "quit");
        Assert.Equal(0, Boxes(output));
        Assert.DoesNotContain("Rabbit @", output);
    }

    [Fact]
    public void FullBoardGetsNoBoxAndTheRabbitPaysEachTapAndLeavesAfterFive()
    {
        // One cycle is a 5 s wait and six taps; repeated 160 times, that is 800 s of waiting.
        string[] cycle = { "wait 5", "tap Rabbit", "tap Rabbit", "tap Rabbit", "tap Rabbit", "tap Rabbit", "tap Rabbit" };
        string output = GameRun.Run(MergeTests.Save(1, 1000, "Doge1_7", "Doge1_7", "Doge1_6", "Doge1_5", "Doge1_4"),
            Enumerable.Repeat(cycle, 160).SelectMany(c => c).Append("screen").Append("quit").ToArray());
        // Counts every echoed tap on the rabbit, which bounds the total payout.
        int taps = Regex.Matches(output, "^tap Rabbit$", RegexOptions.Multiline).Count;
        Assert.Equal(0, Boxes(output));
        // Five paid taps in a row, not preceded by another tap, end with a miss: the rabbit is
        // gone after the fifth.
        Assert.Matches(@"(?<!tap Rabbit\n)(Audio: sound AddMoney\ntap Rabbit\n){5}Rabbit: not hit", output);
        Assert.DoesNotMatch(@"(Audio: sound AddMoney\ntap Rabbit\n){6}", output);
        Assert.Equal(0, taps % 5);
        // Level 1: each tap pays 2^1 times 1 to 4.
        Assert.InRange(GameRun.Last(output, @"TextMoney: ([\d,]+)") - 1000, 2 * taps, 8 * taps);
    }
}
