/*
 * Writes game saves as raw JSON, with chosen step, stage fields and place states, and checks how
 * the game reads and writes them back. Covered are buy cost from purchase count, popups holding
 * timed spawns, places and boxes kept on save, and places opened by level and filled by offline
 * boxes. Stages keep their own data across switches and restarts. Save, Stage and Pet build the
 * JSON; each test then runs the game once or twice on it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TypesTests
{
    /// <summary>
    /// Button names and their tap commands; the names also split the log before and after a tap.
    /// </summary>
    private const string BuyButton = "GameObjectButtonBuy", Buy = "tap " + BuyButton, SwitchButton = "GameObjectButtonSwitchStage", Switch = "tap " + SwitchButton;

    /// <summary>
    /// Overwrites GameSave.dat. The raw string's doubled dollar sign makes doubled braces
    /// interpolate and single braces literal.
    /// </summary>
    private static void Save(string save, string step, params string[] stages) =>
        File.WriteAllText(Path.Combine(save, "GameSave.dat"), $$"""{"NoobStep":"{{step}}","StageDatas":[{{string.Join(",", stages)}}]}""");

    /// <summary>A stage's fields (JSON) and its 15 places, each a place state's JSON or null.</summary>
    private static string Stage(string fields, params string[] places) =>
        "{" + fields + ",\"DogePlaceStates\":[" + string.Join(",", Enumerable.Range(0, 15).Select(i => i < places.Length && places[i] != null ? places[i] : "{}")) + "]}";

    private static string Pet(string id) => "{\"ID\":\"" + id + "\"}";

    private static int Boxes(string screen) => Regex.Matches(screen, @"BoxBlue\(Clone\) @").Count;

    [Fact]
    public void BuyChargesTheSavedCostAndRaisesIt()
    {
        string save = GameRun.NewSave();
        Save(save, "s12_OpenShop", Stage("""
            "Level":1,"Money":5000,"MaxDogeID":"Doge1_3","DogeBuyStates":{"Doge1_1":{"Times":20}}
            """, Pet("Doge1_3")));
        string output = GameRun.Run(save, "wait 1", "screen", Buy, "wait 1", "screen", "quit");
        Assert.Contains("TextNowDoge1Cost: 386", output); // 100 * 1.07^20
        // After the purchase Times is 21: 100 × 1.07^21 ≈ 414.06, shown as 414, while 386 was
        // charged.
        Assert.Equal(414, GameRun.Last(output, @"TextNowDoge1Cost: ([\d,]+)"));
        Assert.Equal(5000 - 386, GameRun.Last(output, @"TextMoney: ([\d,]+)"));
        // The screen after the buy shows the owned pet and the bought one.
        Assert.Equal(2, Regex.Matches(output.Split(BuyButton)[1], @"Doge\(Clone\) @").Count);
    }

    [Fact]
    public void OpenPopupHoldsTimedSpawnsAndClosingLetsThemGoOn()
    {
        string save = GameRun.NewSave("s12_OpenShop", 1, 5000, "Doge1_3", "Doge1_3");
        // Sixty seconds with the option popup open bring no box; 150 s after X closes it, boxes
        // come.
        string[] parts = GameRun.Run(save, "wait 1", "tap GameObjectButtonOption", "wait 60", "screen",
            "tap PopupOption/GameObjectButtonX", "wait 150", "screen", "quit").Split("GameObjectButtonX");
        Assert.Contains("PopupOption @", parts[0]);
        Assert.Equal(0, Boxes(parts[0]));
        Assert.True(Boxes(parts[1]) > 0);
    }

    [Fact]
    public void ClosedSpeedUpBannerLetsTimedSpawnsGoOn()
    {
        string save = GameRun.NewSave("s12_OpenShop", 1, 5000, "Doge1_4", "Doge1_4");
        // The tap opens the speed-up banner, and boxes still spawn during the 140 s wait.
        string output = GameRun.Run(save, "wait 1", "tap SpeedUpGroup/GameObjectButtonSpeedUp", "wait 140", "screen", "quit");
        Assert.Contains("TextSpeedUpTime", output);
        Assert.True(Boxes(output) > 0);
    }

    [Fact]
    public void SaveKeepsEachPlaceAndItsBox()
    {
        string save = GameRun.NewSave();
        Save(save, "s12_OpenShop", Stage("""
            "Level":1,"Money":5000,"MaxDogeID":"Doge1_3"
            """, Pet("Doge1_3"), null, """{"ID":"Doge1_1","IsBoxing":true,"BoxType":1}"""));
        // Dragging place 0 onto place 2 swaps them, and the save on quit must keep each one where
        // it went.
        GameRun.Run(save, "wait 1", "drag DogePlace_0/Doge(Clone) DogePlace_2/Doge(Clone)", "wait 1", "quit");
        string output = GameRun.Run(save, "wait 1", "screen", "quit");
        // The boxed pet moved to place 0 and is shown in an orange box.
        Assert.Matches(@"DogePlace_0/Doge\(Clone\)/BoxOrange\(Clone\) @", output);
        Assert.Matches(@"DogePlace_2/Doge\(Clone\) @", output);
        Assert.DoesNotMatch(@"DogePlace_2/Doge\(Clone\)/Box", output);
        Assert.DoesNotMatch(@"DogePlace_1/Doge", output);
    }

    [Fact]
    public void StageOpensWithItsPlacesValuesPetsAndOfflineBoxes()
    {
        string save = GameRun.NewSave();
        Save(save, "s12_OpenShop", Stage($$"""
            "Level":3,"Exp":175,"Money":4321,"MaxDogeID":"Doge1_3","LeaveStageTime":"{{DateTime.Now.AddDays(-1):s}}"
            """, Pet("Doge1_1"), Pet("Doge1_1")));
        // Tapping place 6 finds no object: at level 3 only the places used here exist. The merge
        // then adds experience.
        string[] parts = GameRun.Run(save, "wait 2", "screen", "tap TipsOffline/GameObjectButtonYes", "tap DogePlace_6",
            "drag DogePlace_0/Doge(Clone) DogePlace_1/Doge(Clone)", "wait 2", "screen", "quit").Split("GameObjectButtonYes");
        Assert.Contains("TextMoney: 4,321", parts[0]);
        Assert.Contains("TextLevel: 3", parts[0]);
        Assert.Matches(@"DogePlace_1/Doge\(Clone\) @", parts[0]);
        // Two pets and four boxes fill the six places.
        Assert.Equal(4, Boxes(parts[0]));
        Assert.Contains("error: no object DogePlace_6", parts[1]);
        Assert.Equal(4, GameRun.Last(parts[1], @"TextLevel: (\d+)")); // 175 + 5 reaches Exp(3) = 180
    }

    [Fact]
    public void PlacesStopAtFifteenPastLevelTwelve()
    {
        string save = GameRun.NewSave();
        Save(save, "s12_OpenShop", Stage($$"""
            "Level":20,"Money":5000,"MaxDogeID":"Doge1_3","LeaveStageTime":"{{DateTime.Now.AddDays(-1):s}}"
            """, Pet("Doge1_3")));
        string output = GameRun.Run(save, "wait 2", "screen", "tap DogePlace_15", "quit");
        // Level 20 gives fifteen places: one pet and fourteen boxes from the day away.
        Assert.Equal(14, Boxes(output));
        Assert.Contains("error: no object DogePlace_15", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void EachStageKeepsItsDataAcrossSwitchesAndStarts()
    {
        string save = GameRun.NewSave();
        Save(save, "Finish_All",
            Stage(""" "Level":4,"Money":5000,"MaxDogeID":"Doge1_13" """, Pet("Doge1_13")),
            Stage(""" "Level":2,"Money":7777,"MaxDogeID":"Doge2_2" """, null, Pet("Doge2_2")));
        // Switches to stage two, buys a pet there, and quits while on it.
        string first = GameRun.Run(save, "wait 1", Switch, "wait 3", "screen", Buy, "wait 1", "quit");
        string switched = first.Split(SwitchButton)[1];
        Assert.Contains("TextMoney: 7,777", switched);
        Assert.Contains("TextLevel: 2", switched);
        Assert.Matches(@"DogePlace_1/Doge\(Clone\) @", switched);

        string output = GameRun.Run(save, "wait 1", "screen", Switch, "wait 3", "screen", "quit");
        string[] second = output.Split(SwitchButton);
        // The restart opens stage two again: 7,777 − 500 = 7,277, and it holds two pets.
        Assert.Contains("TextMoney: 7,277", second[0]);
        Assert.Equal(2, Regex.Matches(second[0], @"Doge\(Clone\) @").Count);
        Assert.Contains("TextMoney: 5,000", second[1]);
        Assert.Contains("TextLevel: 4", second[1]);
        Assert.Matches(@"DogePlace_0/Doge\(Clone\) @", second[1]);
        Assert.DoesNotContain("Exception", first + output);
    }
}
