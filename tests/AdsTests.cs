/*
 * Tests that the game's ads show only after a cool-down, that AdMob ads which failed to load
 * offline are loaded again, and that a saved no-ads flag stops every ad. Each test runs the game
 * through GameRun on a save with a second stage, then reaches the running AdsSystem singleton by
 * reflection between commands. Call prints a "call <method>" line before each call, so the tests
 * split the output on "call " and each slice holds what one call and the commands after it
 * printed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using Xunit;

public class AdsTests
{
    // Calls AdsSystem's methods on the running game, first moving an armed cool-down `passed` seconds on
    // (AdsSystem reads the real clock, which `wait` does not move).
    private static Action<Assembly> Call(double passed, params string[] methods) => game =>
    {
        object ads = GameRun.Instance(game, "AdsSystem");
        FieldInfo target = ads.GetType().GetField("DateTimeCanShowAds", BindingFlags.NonPublic | BindingFlags.Instance);
        // A default value means no cool-down is armed yet, so the field is left alone; otherwise
        // it is moved `passed` seconds earlier, and moves add up over calls: Call(28) then Call(3)
        // puts it 31 seconds back.
        if ((DateTime)target.GetValue(ads) != default) target.SetValue(ads, ((DateTime)target.GetValue(ads)).AddSeconds(-passed));
        foreach (string method in methods)
        {
            Console.WriteLine("call " + method);
            // GetMethod finds only public methods, and the null argument list means each named
            // method must take no parameters.
            ads.GetType().GetMethod(method).Invoke(ads, null);
        }
    };

    /// <summary>
    /// GameRun.Run clears TEST_MODE at the start of every run, so each AdMob test must pass this as
    /// its `before` action.
    /// </summary>
    internal static readonly Action<Assembly> UseAdMob = _ => Environment.SetEnvironmentVariable("TEST_MODE", "IsUseAdMob");

    private static string Save()
    {
        // Finish_All at level 20 with Doge1_13 as the best pet on two places; an empty object is
        // added as stage 2.
        string save = GameRun.NewSave("Finish_All", 20, 5000, "Doge1_13", "Doge1_13");
        GameRun.EditStages(save, stages => stages.Add(new JsonObject()));
        return save;
    }

    [Fact]
    public void HeyzapAdsShareThirtySecondCoolDownArmedByFirstCallAndEachView()
    {
        // Trace: the first video call arms the cool-down and shows nothing (calls[1]); the
        // interstitial 28 s on is still blocked (calls[2]); 3 s more makes 31 and the video shows
        // (calls[3]); the interstitial right after is blocked again (calls[4]); 31 s later it
        // shows (calls[5]).
        string output = GameRun.Run(Save(), "wait 1", Call(0, "ShowVideoAds"), Call(28, "ShowInterstitialAd"),
            Call(3, "ShowVideoAds", "ShowInterstitialAd"), Call(31, "ShowInterstitialAd"), "wait 0.5", "quit");
        string[] calls = output.Split("call ");
        Assert.DoesNotContain("Heyzap: show", calls[1] + calls[2] + calls[4]);
        Assert.Contains("Heyzap: show HZVideoAd", calls[3]);
        Assert.Contains("Heyzap: show HZInterstitialAd", calls[5]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AdMobInterstitialWaitsThirtySecondsAndAgainAfterClosing()
    {
        // The first call only arms the wait (calls[1]), the call 31 s on shows the ad (calls[2]),
        // and a third call with no time moved shows nothing (calls[3]).
        string output = GameRun.Run(Save(), UseAdMob, "wait 1", Call(0, "ShowAdMobInterstitialAd"), "wait 0.5",
            Call(31, "ShowAdMobInterstitialAd"), "wait 0.5", Call(0, "ShowAdMobInterstitialAd"), "wait 0.5", "quit");
        string[] calls = output.Split("call ");
        Assert.DoesNotContain("Google Mobile Ads: show InterstitialAd", calls[1] + calls[3]);
        Assert.Contains("Google Mobile Ads: show InterstitialAd", calls[2]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AdMobAdsThatFailedToLoadOfflineAreLoadedAgainWhenAShowTimesOut()
    {
        // Clearing INTERNET_REACHABILITY mid-run makes the game see the network again.
        Action<Assembly> online = _ => Environment.SetEnvironmentVariable("INTERNET_REACHABILITY", null);
        // The run starts with the network unreachable, so the ads loaded at start-up fail.
        string output = GameRun.Run(SpeedUpTests.Save(), game => { UseAdMob(game); Environment.SetEnvironmentVariable("INTERNET_REACHABILITY", "NotReachable"); },
            "wait 1", "drag DogePlace_1/Doge(Clone) FootPrintGroup", online, SpeedUpTests.Tap, Call(0, "ShowAdMobInterstitialAd"), "wait 6",
            SpeedUpTests.Tap, Call(0, "ShowAdMobInterstitialAd"), "wait 1", "quit");
        // Everything before the six-second wait must show no ad; after it both the rewarded video
        // and the interstitial must show.
        string[] shows = output.Split("waited 6 s");
        Assert.DoesNotContain("Google Mobile Ads: show", shows[0]);
        Assert.Contains("Google Mobile Ads: show RewardBasedVideoAd", shows[1]);
        Assert.Contains("Google Mobile Ads: show InterstitialAd", shows[1]);
    }

    [Fact]
    public void NoAdsFlagStopsAllThree()
    {
        string save = Save();
        // The flag is written to the save folder's PlayerPrefs.json before the game starts, so it
        // is already set at start-up.
        File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), "{\"Ints\":{\"IsNoVideoAd\":1}}");
        string[] all = { "ShowAdMobInterstitialAd", "ShowVideoAds", "ShowInterstitialAd" };
        string output = GameRun.Run(save, UseAdMob, "wait 1", Call(0, all), "wait 0.5", Call(31, all), "wait 0.5", "quit");
        // Proves the calls were made, so the missing shows below come from the flag and not from a
        // call never made.
        Assert.Contains("call ShowInterstitialAd", output);
        Assert.DoesNotContain("show InterstitialAd", output);
        Assert.DoesNotContain("Not Available", output);
        Assert.DoesNotContain("Exception", output);
    }
}
