using Xunit;

public class TutorialTests
{
    [Fact]
    public void ShopStepThenRateStepAtBestPetSeven()
    {
        string save = GameRun.NewSave();
        GameRun.WriteSave(save, "s12_OpenShop", 60, 5000, "Doge1_5", "Doge1_5", "Doge1_5", "Doge1_5", "Doge1_5");
        string output = GameRun.Run(save, "wait 1", "drag DogePlace_0/Doge(Clone) DogePlace_1/Doge(Clone)", "wait 2",
            "tap TipsNewDoge/GameObjectButtonYes", "wait 1", "tap GameObjectButtonShop", "tap PopupShop/GameObjectButtonX",
            "drag DogePlace_2/Doge(Clone) DogePlace_3/Doge(Clone)", "wait 1", "drag DogePlace_3/Doge(Clone) DogePlace_1/Doge(Clone)", "wait 2",
            "tap TipsNewDoge/GameObjectButtonYes", "wait 1", "screen", "tap PopupRate/GameObjectButtonYes", "wait 1", "quit");
        Assert.Contains("FinishStep(s12_OpenShop) => s13_RatePopup", output);
        Assert.Contains("CanvasPopup/PopupRate @ 0.00,0.00", output);
        Assert.Contains("FinishStep(s13_RatePopup) => s14_OpenStage2", output);
        Assert.DoesNotContain("Exception", output);
    }
}
