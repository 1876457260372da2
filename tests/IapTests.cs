/*
 * Checks the in-app purchase popup against the receipts given to the stubs' store before the game
 * loads. Run puts a Doge1_1 on level 1's footprint, opens the popup and taps all three buy
 * buttons. With no receipt every purchase is declined and money per second stays at 11. With
 * "double1" the 2X tier shows as bought and the rate becomes 22.
 */
using Xunit;

public class IapTests
{
    /// <summary>A Doge1_1 races on level 1's one footprint (11/s with the full track's bonus), then each tier is bought.</summary>
    private static string Run(params string[] receipts) =>
        GameRun.Run(MergeTests.Save(1, 0, "Doge1_4", "Doge1_4", "Doge1_1"), stubs => stubs.GetType("UnityEngine.Purchasing.StandardPurchasingModule")
            .GetMethod("SetReceiptsForTest").Invoke(null, new object[] { receipts }), "wait 1", "drag DogePlace_1/Doge(Clone) FootPrintGroup", "wait 1",
            "tap GameObjectButtonIAP", "wait 1", "screen", "tap ButtonBuy2X", "tap ButtonBuy4X", "tap ButtonBuy8X", "wait 1", "screen", "quit");

    [Fact]
    public void TiersShowAndABuyEndsUnpaid()
    {
        string output = Run();
        Assert.Contains("CanvasPopup/PopupIAP @ 0.00,0.00", output);
        foreach (string id in new[] { "double1", "double2", "double3" }) Assert.Contains("IAP: purchase " + id + " declined", output);
        Assert.DoesNotContain("TextCurrency", output);
        // GameRun.Last reads the last printed rate, the one after the buy taps.
        Assert.Equal(11, GameRun.Last(output, @"TextMoneyPerSec: (\d+)/s"));
    }

    [Fact]
    public void WithAReceiptTheTierShowsBoughtAndMoneyPerSecondDoubles()
    {
        string output = Run("double1");
        Assert.Contains("PopupIAP/TextCurrency: Now: 2X Profit", output);
        // A bought tier's button no longer takes a tap.
        Assert.Contains("ButtonBuy2X: not hit", output);
        Assert.Contains("IAP: purchase double2 declined", output);
        Assert.Equal(22, GameRun.Last(output, @"TextMoneyPerSec: (\d+)/s"));
    }
}
