/*
 * Checks level-ups caused by merges. Experience that meets a level's need raises the level, adds a
 * pet place and a track footprint, and opens the level-up tip. A gain worth several levels is
 * charged one level at a time. From level 13 the tip pays money, and reaching level 3 starts the
 * idle drag hint. Most runs split the output on the tip's Yes button, so the parts hold what was
 * printed before and after the tip closed.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

public class LevelUpTests
{
    private const string Yes = "tap TipsLevelUp/GameObjectButtonYes";

    /// <summary>Two pets to merge on places 0 and 1, two Doge1_1 on 2 and 3.</summary>
    private static string Run(int level, string best, string pet, params string[] commands) =>
        GameRun.Run(MergeTests.Save(level, 0, best, pet, pet, "Doge1_1", "Doge1_1"), commands);

    [Fact]
    public void ExperienceRaisesTheLevelAddingAPlaceAFootprintAndShowingItsTip()
    {
        // Two Doge1_3 give 20, level 1's need; level 1 has one footprint.
        string[] parts = Run(1, "Doge1_4", "Doge1_3", "wait 1", "drag DogePlace_2/Doge(Clone) FootPrintGroup",
            "drag DogePlace_3/Doge(Clone) FootPrintGroup", MergeTests.Merge, "wait 2", "screen", Yes, "drag DogePlace_3/Doge(Clone) FootPrintGroup",
            "drag DogePlace_1/Doge(Clone) DogePlace_4/SpriteRendererBackTips", "wait 1", "screen", "quit").Split("GameObjectButtonYes");
        Assert.Contains("TextLevel: 2", parts[0]);
        Assert.Contains("CanvasPopup/TipsLevelUp @ 0.00,0.00", parts[0]);
        Assert.DoesNotContain("TipsLevelUp/TextMoney", parts[0]);
        // Level 1 has one footprint, so only the first of the two dragged Doge1_1 runs.
        Assert.Single(Regex.Matches(parts[0], @"DogeRun\(Clone\) @"));
        // After level 2 the second Doge1_1, still on place 3, takes the new footprint.
        Assert.Equal(2, Regex.Matches(parts[1], @"DogeRun\(Clone\) @").Count);
        // The merged pet can be dropped on place 4, the place level 2 adds.
        Assert.Matches(@"DogePlace_4/Doge\(Clone\) @", parts[1]);
        Assert.DoesNotContain("Exception", parts[0] + parts[1]);
    }

    [Fact]
    public void AGainWorthSeveralLevelsChargesEachLevelItsOwnNeed()
    {
        // Two Doge1_5 give 80: level 1 needs 20, level 2 needs 80, so level 2 keeps 60.
        int places = 0, footprints = 0;
        Action<Assembly> count = game =>
        {
            // The place count comes from PlaceSystem's public list, and the footprint count from
            // FootPrintGroup's private PlaceCount.
            places = ((IList)game.GetType("PlaceSystem").GetProperty("TransformsDogePlaces").GetValue(GameRun.Instance(game, "PlaceSystem"))).Count;
            footprints = (int)game.GetType("FootPrintGroup").GetField("PlaceCount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameRun.Instance(game, "FootPrintGroup"));
        };
        string save = MergeTests.Save(1, 0, "Doge1_5", "Doge1_5", "Doge1_5");
        string output = GameRun.Run(save, "wait 1", MergeTests.Merge, "wait 3", count, "screen", "quit");
        // Only one level-up event: the 60 left are short of level 2's need of 80.
        Assert.Single(Regex.Matches(output, "LevelUp_Stage1"));
        Assert.Contains("TextLevel: 2", output);
        Assert.Equal(60, (long)MergeTests.Stage(save)["Exp"]);
        // Level 2 has five places and two footprints, one more of each than level 1.
        Assert.Equal((5, 2), (places, footprints));
    }

    [Fact]
    public void FromLevelThirteenTheTipPaysMoney()
    {
        // Best pet 12: 2 * BaseCost(Doge1_8) + (13 + 2) * 100000 = 1,525,600.
        string output = Run(12, "Doge1_12", "Doge1_11", "wait 1", MergeTests.Merge, "wait 2", "screen", "quit");
        Assert.Contains("TextLevel: 13", output);
        // Money started at 0, so the 1,525,600 paid shows both in the tip and in the money text,
        // rounded to 1.526M.
        Assert.Contains("TipsLevelUp/TextMoney: 1.526M", output);
        Assert.Contains("ValueSystem/TextMoney: 1.526M", output);
    }

    [Fact]
    public void LevelThreeStartsTheIdleDragTip()
    {
        // Two Doge1_5 give 80, level 2's need; the first ten idle seconds at level 2 show no
        // finger.
        string[] parts = Run(2, "Doge1_6", "Doge1_5", "wait 10", "screen", MergeTests.Merge, "wait 2", Yes, "wait 9", "screen", "quit")
            .Split("GameObjectButtonYes");
        Assert.DoesNotContain("TransformFinger @", parts[0]);
        Assert.Contains("TextLevel: 3", parts[1]);
        // After the tip closes at level 3, nine idle seconds bring up the finger.
        Assert.Contains("TransformFinger @", parts[1]);
    }
}
