/*
 * Checks the shop popup: its list and prices, buying and its price rise, and refusals when a pet
 * is locked or money is short. It also checks the ad-upgrade tip shown after a purchase, and at
 * which stage, step and best level the shop button opens. Save gives a stage-1 save with best pet
 * level 9. The theory tests then edit the save or PlayerPrefs to pick the stage.
 */
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Matches one pet on a place; counts of it give the number of pets on the board.
    /// </summary>
    private const string Pets = @"DogePlace_\d+/Doge\(Clone\) @";

    /// <summary>Stage 1 past its tutorial stage, best pet Boxer (level 9): pets up to level 5 are for sale.</summary>
    private static string Save(long money, params string[] places) => GameRun.NewSave("s13_RatePopup", 5, money, "Doge1_9", places);

    [Fact]
    public void ShopListsPetsAndBuyingChargesPlacesAndRaisesPrice()
    {
        // Buys a Doge1_1 for 100 and closes the upgrade tip with X.
        string output = GameRun.Run(Save(5000, "Doge1_3"), "wait 1", "tap GameObjectButtonShop", "screen",
            "tap PopupShop/Doge1_1/ButtonBuy", "tap TipsAdsUpgrade/GameObjectButtonX", "wait 1", "screen", "quit");
        Assert.Contains("Doge1_1/TextName: Pup", output);
        Assert.Contains("Doge1_1/TextCost: 100", output);
        // List prices double per level from 100: level 11 costs 100 × 2^10 = 102,400.
        Assert.Contains("Doge1_11/TextCost: 102.4K", output);
        Assert.DoesNotContain("Doge1_12/", output);
        // After one purchase the price rises 7%: 100 × 1.07 = 107.
        Assert.Contains("Doge1_1/TextCost: 107", output);
        Assert.Contains("TextNowDoge1Cost: 107", output);
        Assert.Contains("ValueSystem/TextMoney: 4,900", output);
        int at = output.IndexOf("tap CanvasPopup/TipsAdsUpgrade");
        // The board holds one pet more after the purchase than before it.
        Assert.Equal(Regex.Matches(output.Substring(0, at), Pets).Count + 1, Regex.Matches(output.Substring(at), Pets).Count);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void LockedPetOrTooLittleMoneyBuysNothing()
    {
        // Doge1_6 is above the level for sale; Doge1_5 costs 1,600, more than the 1,000 held.
        // Neither tap buys.
        string output = GameRun.Run(Save(1000, "Doge1_3"), "wait 1", "tap GameObjectButtonShop",
            "tap PopupShop/Doge1_6/ButtonBuy", "tap PopupShop/Doge1_5/ButtonBuy", "wait 1", "screen", "quit");
        Assert.DoesNotContain("TipsAdsUpgrade @", output);
        Assert.Contains("ValueSystem/TextMoney: 1,000", output);
        Assert.Contains("Doge1_5/TextCost: 1,600", output);
        Assert.Single(Regex.Matches(output, Pets));
    }

    [Theory]
    [InlineData("GameObjectButtonAds", "wait 1", "DogePlace_0")]
    [InlineData("GameObjectButtonX", "tap PopupShop/GameObjectButtonX", "DogePlace_1")]
    public void AdUpgradePlacesNextFormAndClosingPlacesBoughtPet(string button, string closeShop, string sameAs)
    {
        // Places 0-7 are open: a Poodle (level 6) on 0, a Beagle (5) on 1, six others; only 7 is free.
        string save = Save(5000, "Doge1_6", "Doge1_5", "Doge1_1", "Doge1_2", "Doge1_3", "Doge1_4", "Doge1_7");
        // With the ad, the upgrade puts the next form (a Doge1_6) on place 7. With X, closing the
        // shop puts the bought Doge1_5 there. Either way it is dragged onto the equal pet.
        string output = GameRun.Run(save, "wait 1", "tap GameObjectButtonShop", "tap PopupShop/Doge1_5/ButtonBuy",
            "tap TipsAdsUpgrade/" + button, "wait 3", closeShop,
            "drag DogePlace_7/Doge(Clone) " + sameAs + "/Doge(Clone)", "wait 2", "screen", "quit");
        // The new pet merged into its equal: place 7 is empty again.
        Assert.Contains("ValueSystem/TextMoney: 3,400", output);
        // 5,000 − 1,600 = 3,400.
        Assert.DoesNotMatch(@"DogePlace_7/Doge\(Clone\) @", output);
        // Eight pets less the one merged away leave seven.
        Assert.Equal(7, Regex.Matches(output, Pets).Count);
    }

    [Theory]
    [InlineData(1, "Finish_One_Stage", 9, false)]
    [InlineData(1, "s12_OpenShop", 9, true)]
    [InlineData(2, "Finish_All", 5, false)]
    [InlineData(2, "Finish_All", 6, true)]
    public void ShopButtonShowsPastFirstStageAndInStageTwoFromBestLevelSix(int stage, string step, int best, bool shown)
    {
        // Builds the save with step and best pet level best; id is the matching stage-two pet.
        string save = GameRun.NewSave(step, 1, 0, "Doge1_" + best), id = "Doge2_" + best;
        // For stage two, appends a second stage whose best and only owned pet is id.
        if (stage == 2) GameRun.EditStages(save, stages => stages.Add(new JsonObject { ["MaxDogeID"] = id, ["DogeHave"] = new JsonArray(id) }));
        // Overwrites PlayerPrefs so the game opens the chosen stage.
        File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), "{\"Ints\":{\"GoToStage\":" + stage + "}}");
        string output = GameRun.Run(save, "wait 1", "tap GameObjectButtonShop", "screen", "quit");
        Assert.Equal(shown, output.Contains("PopupShop @"));
    }
}
