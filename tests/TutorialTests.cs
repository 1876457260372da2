/*
 * Plays tutorial steps by their commands and checks the step changes logged. These are the shop
 * and rate steps at best pets six and seven, and the whole first stage from a new save, where the
 * finger guides each tap. Recalling a runner restored from the save also finishes the recall step.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void ShopStepThenRateStepAtBestPetSeven()
    {
        string save = GameRun.NewSave("s12_OpenShop", 60, 5000, "Doge1_5", "Doge1_5", "Doge1_5", "Doge1_5", "Doge1_5");
        // Merging places 0 and 1 makes a Doge1_6, and opening and closing the shop ends the shop
        // step. Places 2 and 3 then make a second Doge1_6, merged onto place 1 for a Doge1_7. Its
        // rate popup's Yes ends the rate step.
        string output = GameRun.Run(save, "wait 1", "drag DogePlace_0/Doge(Clone) DogePlace_1/Doge(Clone)", "wait 2",
            "tap TipsNewDoge/GameObjectButtonYes", "wait 1", "tap GameObjectButtonShop", "tap PopupShop/GameObjectButtonX",
            "drag DogePlace_2/Doge(Clone) DogePlace_3/Doge(Clone)", "wait 1", "drag DogePlace_3/Doge(Clone) DogePlace_1/Doge(Clone)", "wait 2",
            "tap TipsNewDoge/GameObjectButtonYes", "wait 1", "screen", "tap PopupRate/GameObjectButtonYes", "wait 1", "quit");
        Assert.Contains("FinishStep(s12_OpenShop) => s13_RatePopup", output);
        Assert.Contains("CanvasPopup/PopupRate @ 0.00,0.00", output);
        Assert.Contains("FinishStep(s13_RatePopup) => s14_OpenStage2", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void FirstStageFromANewSaveByFollowingTheFinger()
    {
        // Merge, race and tip commands reused twice in the first-stage run.
        string pets = "drag DogePlace_0/Doge(Clone) DogePlace_1/Doge(Clone)", race = "drag DogePlace_1/Doge(Clone) FootPrintGroup", yes = "tap TipsNewDoge/GameObjectButtonYes";
        // Three buys and two merges give a pet to race. After a wait it is recalled, and a box is
        // opened and merged. A second race then ends the stage.
        string output = GameRun.Run(GameRun.NewSave(), "wait 2", "screen", "tap GameObjectButtonBuy", "wait 2", "tap GameObjectButtonBuy", "wait 2",
            "tap GameObjectButtonBuy", "drag DogePlace_1/Doge(Clone) DogePlace_0/Doge(Clone)", pets, "wait 2", yes, "wait 1", race, "wait 2", "screen",
            "tap DogePlace_1/Doge(Clone)", "wait 2", "tap DogePlace_0/Doge(Clone)", "wait 2",
            pets, "wait 2", yes, "wait 1", race, "wait 1", "screen", "quit");
        Assert.Contains("CurrStep(s1_Buy_1stDog)", output);
        // All eleven first-stage steps, each finished once and in this order.
        Assert.Equal(new[] { "s1_Buy_1stDog", "s2_Buy_2ndDog", "s3_Fuse", "s4_DragDogToRace", "s5_WaitToGetMoney", "s6_RecallDog", "s7_NewBox",
            "s8_BoxClick", "s9_Fuse", "s10_DragDogToRace", "Finish_One_Stage" }, Regex.Matches(output, @"Analytics: FinishStep_(\w+)").Select(m => m.Groups[1].Value));
        Assert.Contains("FinishStep(Finish_One_Stage) => s12_OpenShop", output);
        // The finger appears on only two of the screens printed.
        Assert.Equal(2, Regex.Matches(output, "TransformFinger @").Count);
        Assert.Contains("GameObjectButtonBuy: not hit", output);
        Assert.Contains("DogePlace_1/Doge(Clone): not hit", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void RunnerRestoredAtTheRecallStepCanBeRecalled()
    {
        string save = GameRun.NewSave("s6_RecallDog", 1, 1793, "Doge1_2");
        // Place 1 holds a Doge1_2 already racing, so the recall step has something to recall.
        GameRun.EditStages(save, stages => stages[0]["DogePlaceStates"][1] =
            JsonNode.Parse("{\"ID\":\"Doge1_2\",\"IsOnRace\":true,\"NowPos\":{\"x\":4.6,\"y\":0},\"DogeRunStateNow\":0}"));
        string output = GameRun.Run(save, "wait 2", "tap DogePlace_1/Doge(Clone)", "wait 1", "quit");
        Assert.Contains("FinishStep(s6_RecallDog) => s7_NewBox", output);
        // The tap must hit the restored runner.
        Assert.DoesNotContain("not hit", output);
    }
}
