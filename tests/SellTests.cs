/*
 * Checks selling by dragging a pet onto the remove area: it pays the pet's base cost unless it is
 * the last pet of its kind or the first stage is not yet done.
 */
using Xunit;

public class SellTests
{
    private const string Sell = " RectTransformRemoveDoge";

    [Fact]
    public void PetOnTheRemoveAreaSellsForItsBaseCostButTheLastOneStays()
    {
        // The first Doge1_3 sells for 400, so 1,000 becomes 1,400. The second, now the only one
        // left, is not sold, and money stays 1,400.
        string[] parts = GameRun.Run(MergeTests.Save(1, 1000, "Doge1_3", "Doge1_3", "Doge1_1"), "wait 1", "drag DogePlace_0/Doge(Clone)" + Sell,
            "wait 1", "screen", "drag DogePlace_1/Doge(Clone)" + Sell, "wait 1", "screen", "quit").Split("DogePlace_1/Doge(Clone) to");
        Assert.Contains("TextMoney: 1,400", parts[0]);
        Assert.DoesNotMatch(@"DogePlace_0/Doge\(Clone\) @", parts[0]);
        Assert.Contains("TextMoney: 1,400", parts[1]);
        Assert.Matches(@"DogePlace_1/Doge\(Clone\) @", parts[1]);
        Assert.DoesNotContain("Exception", parts[0] + parts[1]);
    }

    [Fact]
    public void NothingIsSoldBeforeTheFirstStageEnds()
    {
        // At step s9_Fuse the first stage is unfinished, so the same drag leaves money at 1,000
        // and the pet in place.
        string save = GameRun.NewSave("s9_Fuse", 1, 1000, "Doge1_3", "Doge1_3", "Doge1_1");
        string output = GameRun.Run(save, "wait 1", "drag DogePlace_0/Doge(Clone)" + Sell, "wait 1", "screen", "quit");
        Assert.Contains("TextMoney: 1,000", output);
        Assert.Matches(@"DogePlace_0/Doge\(Clone\) @", output);
    }
}
