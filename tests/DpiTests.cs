using System;
using Xunit;

public class DpiTests
{
    [Fact]
    public void TallScreenWidensTheCameraSoTheTrackStaysInView()
    {
        string save = GameRun.NewSave();
        GameRun.WriteSave(save, "s12_OpenShop", 5, 5000, "Doge1_5", "Doge1_5");
        string output = GameRun.Run(save, stubs =>
        {
            Type screen = stubs.GetType("UnityEngine.Screen");
            screen.GetProperty("width").SetValue(null, 1080);
            screen.GetProperty("height").SetValue(null, 2400);
        }, "wait 1", "drag DogePlace_0/Doge(Clone) FootPrintGroup", "screen", "quit");
        // 18:9 camera half-width 11.5 * 1080 / 2400 = 5.2 shows the runner at x 4.8; the 16:9 size 9.6 would give 4.3.
        Assert.Matches(@"DogeRun\(Clone\) @ 4\.", output);
        Assert.DoesNotContain("Exception", output);
    }
}
