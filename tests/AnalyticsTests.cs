/*
 * Checks that one merge at level 2, followed by a tap on the shop button, prints the level-up,
 * new-best-pet and finished-tutorial-step analytics events with their values.
 */
using Xunit;

public class AnalyticsTests
{
    [Fact]
    public void LevelUpNewBestPetAndTutorialStepPrintTheirEvents()
    {
        string save = GameRun.NewSave("s12_OpenShop", 2, 5000, "Doge1_5", "Doge1_5", "Doge1_5");
        // Merging the two Doge1_5 gives the level-3 level-up and makes Doge1_6 the new best.
        string output = GameRun.Run(save, "wait 1", "drag DogePlace_0/Doge(Clone) DogePlace_1/Doge(Clone)", "wait 1", "tap GameObjectButtonShop", "quit");
        Assert.Contains("Analytics: LevelUp_Stage1 {Level=3}", output);
        Assert.Contains("Analytics: MaxDoge_Stage1 {DogeID=Doge1_6}", output);
        Assert.Contains("Analytics: FinishStep_s12_OpenShop", output);
    }
}
