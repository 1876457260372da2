/*
 * Checks racing: dragging a pet onto the track makes it earn its rate each second, doubled during
 * speed-up and doubled again by nothing else. A full track adds 10% and refuses further runners. A
 * tap recalls a runner, and a runner saved on quit resumes after restart. Helpers pull every
 * money, rate and runner-position reading from the printed log in order.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Drags the pet on place 0 onto the track group, which starts it racing.
    /// </summary>
    private const string Drag0 = "drag DogePlace_0/Doge(Clone) FootPrintGroup";

    /// <summary>
    /// Takes group 1 of each match in log order and drops thousands commas before parsing.
    /// </summary>
    private static long[] All(string output, string pattern) =>
        Regex.Matches(output, pattern).Select(m => long.Parse(m.Groups[1].Value.Replace(",", ""))).ToArray();

    private static long[] Money(string output) => All(output, @"TextMoney: ([\d,]+)");

    private static long[] Rate(string output) => All(output, @"TextMoneyPerSec: ([\d,]+)/s");

    private static float[][] Runners(string output) => Regex.Matches(output, @"DogeRun\(Clone\) @ (\S+),(\S+)")
        .Select(m => new[] { float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value) }).ToArray();

    [Fact]
    public void RunnerEarnsItsRateDoubledInSpeedUpAndATapRecallsIt()
    {
        string save = GameRun.NewSave("s12_OpenShop", 4, 5000, "Doge1_4", "Doge1_4");
        string output = GameRun.Run(save, "wait 1", Drag0, "wait 1.6", "screen", "wait 1", "screen",
            "tap SpeedUpGroup/GameObjectButtonSpeedUp", "wait 1", "screen", "wait 1", "screen",
            "tap DogePlace_0/Doge(Clone)", "wait 1", "screen", "wait 1", "screen", "quit");
        // One reading per screen: 80/s racing, 160/s in speed-up, then 0 once the runner is
        // recalled.
        Assert.Equal(new long[] { 80, 80, 160, 160, 0, 0 }, Rate(output));
        long[] money = Money(output);
        Assert.Equal(new long[] { 5080, 5160 }, money[..2]);
        // One second during speed-up adds 160.
        Assert.Equal(160, money[3] - money[2]);
        // After the recall no money comes in between the last two screens.
        Assert.Equal(money[4], money[5]);
        // No earning popup appears after the last wait.
        Assert.DoesNotContain("GetMoneyUI", output.Split("waited").Last());
        Assert.Contains("GetMoneyUI(Clone)/TextMoney: +80", output);
        float[][] runs = Runners(output);
        // Only the four screens before the recall show a runner.
        Assert.Equal(4, runs.Length);
        Assert.NotEqual(runs[0], runs[1]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void FullTrackPaysTenPercentMoreAndTakesNoMoreRunners()
    {
        string save = GameRun.NewSave("s12_OpenShop", 2, 5000, "Doge1_4", "Doge1_4", "Doge1_4", "Doge1_4");
        string output = GameRun.Run(save, "wait 1", Drag0, "screen", "drag DogePlace_1/Doge(Clone) FootPrintGroup",
            "drag DogePlace_2/Doge(Clone) FootPrintGroup", "wait 1", "screen", "quit");
        // The third drag is refused. The second screen shows two runners earning 2 × 80 × 1.1 =
        // 176, and each payout is 80 × 1.1 = 88.
        Assert.Equal(new long[] { 80, 176 }, Rate(output));
        Assert.Contains("GetMoneyUI(Clone)/TextMoney: +88", output);
        // One runner on the first screen plus two on the second makes three matches.
        Assert.Equal(3, Runners(output).Length);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void RunnerSavedOnQuitRunsOnAfterRestart()
    {
        string save = GameRun.NewSave("s12_OpenShop", 4, 5000, "Doge1_4", "Doge1_4");
        // Position of the runner on the last screen before quitting.
        float[] left = Runners(GameRun.Run(save, "wait 1", Drag0, "wait 2", "screen", "quit")).Last();
        string output = GameRun.Run(save, "wait 1", "screen", "wait 1", "screen", "quit");
        float[][] runs = Runners(output);
        Assert.Equal(2, runs.Length);
        // After restart, the runner must be within 4.5 units of where it was left.
        Assert.True(Math.Sqrt(Math.Pow(runs[0][0] - left[0], 2) + Math.Pow(runs[0][1] - left[1], 2)) < 4.5, output);
        Assert.NotEqual(runs[0], runs[1]);
        Assert.Equal(new long[] { 80, 80 }, Rate(output));
        long[] money = Money(output);
        // One second racing after restart adds 80.
        Assert.Equal(80, money[1] - money[0]);
        Assert.DoesNotContain("Exception", output);
    }
}
