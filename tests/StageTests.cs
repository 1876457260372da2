/*
 * Checks the stage switch: the button does nothing before best pet 13. The merge that makes 13
 * shows the new-stage tip, and switching then opens stage two fresh and returns to stage one as it
 * was. Another test shows the other stage's offline-full tip once its time away reaches the cap.
 */
using System;
using System.Text.Json.Nodes;
using Xunit;

public class StageTests
{
    [Fact]
    public void BestPetThirteenShowsStageTipAndSwitchOpensStageTwoThenBack()
    {
        string save = GameRun.NewSave("s14_OpenStage2", 60, 5000, "Doge1_12", "Doge1_12", "Doge1_12");
        // The first switch tap comes before best 13 and misses. Merging two Doge1_12 makes 13. The
        // tip's Yes is followed by a switch to stage two and a switch back.
        string output = GameRun.Run(save, "wait 1", "tap GameObjectButtonSwitchStage",
            "drag DogePlace_0/Doge(Clone) DogePlace_1/Doge(Clone)", "wait 2", "tap TipsNewDoge/GameObjectButtonYes", "wait 1", "screen",
            "tap TipsNewStage/GameObjectButtonYes", "tap GameObjectButtonSwitchStage", "wait 1.5", "screen",
            "tap GameObjectButtonSwitchStage", "wait 1.5", "screen", "quit");
        string[] after = output.Split("waited");
        Assert.Contains("GameObjectButtonSwitchStage: not hit", after[1]);
        Assert.Contains("CanvasPopup/TipsNewStage @ 0.00,0.00", after[3]);
        Assert.Contains("FinishStep(s14_OpenStage2) => Finish_All", after[3]);
        // Stage two starts over: its first pet costs 500, level 1, no pets.
        Assert.Contains("TextNowDoge1Cost: 500", after[4]);
        Assert.Matches(@"TextLevel: 1\s", after[4]);
        Assert.DoesNotContain("Doge(Clone) @", after[4]);
        Assert.Contains("TextLevel: 60", after[5]);
        // Back in stage one: level 60 and the merged pet on place 1.
        Assert.Matches(@"DogePlace_1/Doge\(Clone\) @", after[5]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void OtherStageOfflineFullTipShowsWhenItsTimeAwayReachesTheCap()
    {
        string save = GameRun.NewSave("Finish_All", 20, 5000, "Doge1_13", "Doge1_13");
        // The second stage was left 239.75 minutes ago, 15 s short of four hours, so the full tip
        // appears only after the 20 s wait.
        GameRun.EditStages(save, stages => stages.Add(new JsonObject { ["LeaveStageTime"] = DateTime.Now.AddMinutes(-239.75) }));
        string output = GameRun.Run(save, "wait 1", "screen", "wait 20", "screen", "quit");
        Assert.DoesNotContain("GameObjectImageOfflineFullTips @", output.Split("waited 20")[0]);
        Assert.Contains("UISystem/GameObjectImageOfflineFullTips @", output.Split("waited 20")[1]);
        Assert.DoesNotContain("Exception", output);
    }
}
