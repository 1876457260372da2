/*
 * Drives the game through absences and checks the offline-earnings tip, its payout and the boxes
 * dropped while away. RunnerSave builds a stage-1 save with one pet racing, and each test makes an
 * absence in one of two ways. Either the save's leave time is moved back before start, or the game
 * is paused and waited while running. The expected amounts work out to 40 per minute away, capped
 * at four hours, or six with the profit-boost receipt. Each test then reads the tip's money and
 * time fields and the money display from the printed screens.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class OfflineTests
{
    /// <summary>
    /// Captures the main money display with its thousands separators; group 1 is the number that
    /// GameRun.Last is given.
    /// </summary>
    private const string Money = @"ValueSystem/TextMoney: ([\d,]+)";

    /// <summary>A stage-1 save past the first stage: a Corgi (profit 40) racing, a Shiba on place 1, left hoursAway ago.</summary>
    private static string RunnerSave(double hoursAway)
    {
        string save = GameRun.NewSave("s13_RatePopup", 5, 5000, "Doge1_3", "Doge1_3", "Doge1_2");
        GameRun.EditStages(save, stages =>
        {
            // Moves the stage's leave time hoursAway into the past; with 0, the only absence is
            // the one a test makes by pausing.
            stages[0]["LeaveStageTime"] = DateTime.Now.AddHours(-hoursAway);
            // Replaces place 0 with a pet on the track, so there is a runner to earn while away.
            stages[0]["DogePlaceStates"][0] = JsonNode.Parse(
                "{\"ID\":\"Doge1_3\",\"IsOnRace\":true,\"NowPos\":{\"x\":-0.24,\"y\":7.79},\"NowAngle\":{\"z\":0.725,\"w\":0.688},\"DogeRunStateNow\":1}");
        });
        return save;
    }

    [Fact]
    public void TenMinutesAwayShowsRunnersEarningsAndCollectingAddsThem()
    {
        // Ten minutes paused at 40 per minute gives 400 and a time of 00:10.
        string output = GameRun.Run(RunnerSave(0), "wait 1", "pause", "wait 600", "resume", "wait 1", "screen",
            "tap TipsOffline/GameObjectButtonYes", "wait 1", "screen", "quit");
        Assert.Contains("TipsOffline/TextMoney: 400", output);
        Assert.Contains("TipsOffline/TextTime: 00:10", output);
        // Money shown before the tip's Yes is tapped; the final reading must be 400 higher.
        long before = GameRun.Last(output.Substring(0, output.IndexOf("tap CanvasPopup/TipsOffline")), Money);
        // Plus the second of racing at 40/s while the money counts up.
        Assert.InRange(GameRun.Last(output, Money), before + 400, before + 480);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AbsenceWhileATipShowsIsHeldBackAndPaidWithTheNext()
    {
        // The second ten-minute absence happens while the first tip is still open. It is not paid
        // with the first tip but added to the next absence of four minutes: 10 + 4 = 14 minutes,
        // 14 × 40 = 560.
        string output = GameRun.Run(RunnerSave(0), "wait 1", "pause", "wait 600", "resume", "wait 1", "pause", "wait 600", "resume", "wait 1",
            "screen", "tap TipsOffline/GameObjectButtonYes", "pause", "wait 240", "resume", "wait 1", "screen", "quit");
        // The text before the first tap on the tip holds the first tip; the text after it holds
        // the second.
        string[] screens = output.Split("tap CanvasPopup/TipsOffline");
        Assert.Contains("TipsOffline/TextTime: 00:10", screens[0]);
        Assert.Contains("TipsOffline/TextTime: 00:14", screens[1]);
        Assert.Contains("TipsOffline/TextMoney: 560", screens[1]);
    }

    [Fact]
    public void UnderThreeMinutesAwayShowsNothing()
    {
        // 170 s is under three minutes: the runner keeps racing and no tip is printed.
        string output = GameRun.Run(RunnerSave(0), "wait 1", "pause", "wait 170", "resume", "wait 1", "screen", "quit");
        Assert.Contains("DogeRun(Clone) @", output);
        Assert.DoesNotContain("TipsOffline", output);
    }

    [Fact]
    public void LongAbsenceOnStartPaysFourHoursAndBoxesFillFreePlaces()
    {
        // Ten hours away is capped at four: 240 minutes × 40 = 9,600.
        string output = GameRun.Run(RunnerSave(10), "wait 1", "screen", "quit");
        Assert.Contains("TipsOffline/TextMoney: 9,600", output);
        Assert.Contains("TipsOffline/TextTime: 04:00", output);
        // Level 5 opens places 0-7; the Corgi and the Shiba hold two, boxes fill the other six.
        Assert.Equal(6, Regex.Matches(output, @"DogePlace_[2-7]/Doge\(Clone\)/BoxBlue\(Clone\) @").Count);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AbsenceOnStartIsPaidOnceThoughTheStartingGameIsAlsoResumed()
    {
        // 70/60 hours is 70 minutes, shown as 01:10. After collecting, only the later 240 s pause
        // (00:04) is shown, not the 70 minutes again.
        string output = GameRun.Run(RunnerSave(70 / 60.0), "wait 1", "screen", "tap TipsOffline/GameObjectButtonYes", "wait 1",
            "pause", "wait 240", "resume", "wait 1", "screen", "quit");
        string[] screens = output.Split("tap CanvasPopup/TipsOffline");
        Assert.Contains("TipsOffline/TextTime: 01:10", screens[0]);
        // One box each 31 minutes away.
        Assert.Equal(2, Regex.Matches(screens[0], @"BoxBlue\(Clone\) @").Count);
        Assert.Contains("TipsOffline/TextTime: 00:04", screens[1]);
    }

    [Fact]
    public void ProfitBoostRaisesCapOnlyWithReceipt()
    {
        string[] commands = { "wait 1", "pause", "wait 36000", "resume", "wait 1", "screen", "quit" };
        // Before the run, the purchasing stub is given a "double1" receipt. Ten hours away then
        // caps at six: 360 × 40 = 14,400, shown as 14.40K.
        string bought = GameRun.Run(RunnerSave(0), stubs => stubs.GetType("UnityEngine.Purchasing.StandardPurchasingModule")
            .GetMethod("SetReceiptsForTest").Invoke(null, new object[] { new[] { "double1" } }), commands);
        Assert.Contains("TipsOffline/TextTime: 06:00", bought);
        Assert.Contains("TipsOffline/TextMoney: 14.40K", bought);

        string save = RunnerSave(0);
        // Overwrites PlayerPrefs with only the double-profit flag and no receipt, so the cap stays
        // at four hours.
        File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), "{\"Ints\":{\"Is2TimesProfit\":1}}");
        Assert.Contains("TipsOffline/TextTime: 04:00", GameRun.Run(save, commands));
    }
}
