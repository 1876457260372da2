/*
 * Checks merging, moving and buying pets on stage 1. Each test starts from a save at
 * s14_OpenStage2 and, after the run, reads GameSave.dat as the game wrote it on quit. Merge, Save,
 * Stage and Pet are shared with the level-up and purchase tests.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

public class MergeTests
{
    /// <summary>
    /// Drags the pet on place 0 onto the pet on place 1, so the merged pet lands on place 1.
    /// </summary>
    internal const string Merge = "drag DogePlace_0/Doge(Clone) DogePlace_1/Doge(Clone)";

    /// <summary>A stage-1 save at s14_OpenStage2: past the tutorial until best pet 13 (at Finish_One_Stage no pet drags).</summary>
    internal static string Save(int level, long money, string best, params string[] pets) => GameRun.NewSave("s14_OpenStage2", level, money, best, pets);

    /// <summary>Stage 1 as the game saved it on quit.</summary>
    internal static JsonNode Stage(string save) => JsonNode.Parse(File.ReadAllText(Path.Combine(save, "GameSave.dat")))["StageDatas"][0];

    /// <summary>
    /// Gives null for a place saved with no ID, that is, an empty one.
    /// </summary>
    internal static string Pet(string save, int place) => (string)Stage(save)["DogePlaceStates"][place]["ID"];

    [Fact]
    public void EqualPetsMakeTheNextFormWithTheirExperienceAndANewBestOpensItsTip()
    {
        // Doge1_2 is also the best pet, so the Doge1_3 (Corgi) made by the merge is a new best.
        string save = Save(1, 0, "Doge1_2", "Doge1_2", "Doge1_2");
        string output = GameRun.Run(save, "wait 1", Merge, "wait 2", "screen", "quit");
        Assert.Contains("CanvasPopup/TipsNewDoge @ 0.00,0.00", output);
        Assert.Contains("TipsNewDoge/TextName: Corgi", output);
        Assert.Null(Pet(save, 0));
        Assert.Equal("Doge1_3", Pet(save, 1));
        // The merge of two Doge1_2 gives 10 experience.
        Assert.Equal(10, (long)Stage(save)["Exp"]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void MergeBelowTheBestPetOpensNoTip()
    {
        // The best pet, Doge1_5, is above the Doge1_3 made here.
        string save = Save(1, 0, "Doge1_5", "Doge1_2", "Doge1_2");
        Assert.DoesNotContain("TipsNewDoge @", GameRun.Run(save, "wait 1", Merge, "wait 2", "screen", "quit"));
        Assert.Equal("Doge1_3", Pet(save, 1));
    }

    [Fact]
    public void PetMovesOntoAnEmptyPlaceAndSwapsWithAnotherPet()
    {
        string save = Save(1, 0, "Doge1_2", "Doge1_2", "Doge1_1");
        // Place 0 holds Doge1_2 and place 1 Doge1_1. The first drag moves the Doge1_2 to empty
        // place 3; the second drops the Doge1_1 on it, and the two swap.
        GameRun.Run(save, "wait 1", "drag DogePlace_0/Doge(Clone) DogePlace_3/SpriteRendererBackTips",
            "drag DogePlace_1/Doge(Clone) DogePlace_3/Doge(Clone)", "wait 1", "quit");
        Assert.Equal(new[] { null, "Doge1_2", null, "Doge1_1" }, new[] { Pet(save, 0), Pet(save, 1), Pet(save, 2), Pet(save, 3) });
    }

    [Fact]
    public void BuyingWithAFullBoardOpensNoSpaceAndChargesNothing()
    {
        // Four pets fill level 1's four places, so the buy finds no room and the money stays at
        // 5,000.
        string output = GameRun.Run(Save(1, 5000, "Doge1_4", "Doge1_4", "Doge1_3", "Doge1_2", "Doge1_1"), "wait 1", "tap GameObjectButtonBuy", "wait 1", "screen", "quit");
        Assert.Contains("CanvasPopup/PopupNoSpace @ 0.00,0.00", output);
        Assert.Contains("TextMoney: 5,000", output);
    }
}
