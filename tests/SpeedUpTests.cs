/*
 * Checks the speed-up boost: watching an ad gives 150 seconds of doubled earnings and a banner, or
 * the Google video when AdMob test mode is set. Stacked boosts stop at one hour. Save sets how
 * long a boost is still running.
 */
using System;
using Xunit;

public class SpeedUpTests
{
    /// <summary>
    /// Tap command for the speed-up button, also used by other tests.
    /// </summary>
    internal const string Tap = "tap SpeedUpGroup/GameObjectButtonSpeedUp";

    /// <summary>Best pet 4 shows the button; a Doge1_1 races on level 1's one footprint (11/s with the full track's bonus).</summary>
    private static readonly object[] Boost = { "wait 1", "drag DogePlace_1/Doge(Clone) FootPrintGroup", "wait 1", "screen", Tap, "wait 0.5", "screen", "quit" };

    internal static string Save(int boostMinutes = 0)
    {
        string save = MergeTests.Save(1, 0, "Doge1_4", "Doge1_4", "Doge1_1");
        // Sets the boost end boostMinutes from now; with 0 no boost is left.
        GameRun.EditStages(save, stages => stages[0]["SpeedUpEndTime"] = DateTime.Now.AddMinutes(boostMinutes));
        return save;
    }

    [Fact]
    public void HeyzapViewGivesHundredFiftySecondsWithBannerAndDoubleMoney()
    {
        // Output is split at the button name; parts[0] is before the boost, parts[1] after it.
        string[] parts = GameRun.Run(Save(), Boost).Split("GameObjectButtonSpeedUp");
        Assert.Contains("TextMoneyPerSec: 11/s", parts[0]);
        Assert.Contains("Heyzap: show HZIncentivizedAd", parts[0]);
        Assert.Contains("CanvasPopup/PopupSpeedUp @ 0.00,0.00", parts[1]);
        // 150 s less the half second waited shows 02:29.
        Assert.Contains("TextSpeedUpTime: 02:29", parts[1]);
        // The 11/s rate doubles to 22/s.
        Assert.Contains("TextMoneyPerSec: 22/s", parts[1]);
        Assert.DoesNotContain("Exception", parts[0] + parts[1]);
    }

    [Fact]
    public void WithTestModeAdMobTheGoogleVideoGivesTheBoost()
    {
        string output = GameRun.Run(Save(), AdsTests.UseAdMob, Boost);
        Assert.Contains("Google Mobile Ads: show RewardBasedVideoAd", output);
        Assert.DoesNotContain("Heyzap: show", output);
        Assert.Contains("TextSpeedUpTime: 02:29", output);
    }

    [Fact]
    public void BoostsAddUpToOneHourAtMost()
    {
        // 58 minutes left, and 57:5x after a second. Adding 150 s would pass 60 minutes, so after
        // another second it reads 59:58 or 59:59.
        string output = GameRun.Run(Save(58), "wait 1", "screen", Tap, "wait 1", "screen", "quit");
        Assert.Contains("TextSpeedUpTime: 57:5", output.Split(Tap)[0]);
        Assert.Matches("TextSpeedUpTime: 59:5[89]", output);
    }
}
