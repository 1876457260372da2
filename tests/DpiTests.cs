using System;
using System.Reflection;
using Xunit;

public class DpiTests
{
    // Prints the first canvas scaler's reference resolution and the money text's height.
    private static readonly Action<Assembly> Layout = game =>
    {
        object dpi = GameRun.Instance(game, "DpiSystem");
        object scaler = ((Array)dpi.GetType().GetField("CanvasScalersAll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dpi)).GetValue(0);
        object text = dpi.GetType().GetField("RectTransformTextMoney", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dpi);
        Console.WriteLine("Layout: " + scaler.GetType().GetField("referenceResolution").GetValue(scaler) + " " + text.GetType().GetProperty("anchoredPosition").GetValue(text));
    };

    private static string Run(int height)
    {
        string save = GameRun.NewSave("s12_OpenShop", 5, 5000, "Doge1_5", "Doge1_5");
        string output = GameRun.Run(save, _ => Environment.SetEnvironmentVariable("SCREEN_HEIGHT", height.ToString()),
            "wait 1", "drag DogePlace_0/Doge(Clone) FootPrintGroup", "screen", Layout, "quit");
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    [Fact]
    public void TallScreenWidensTheCameraSetsTheCanvasAndMovesTheMoneyText()
    {
        string tall = Run(2400), normal = Run(1920);
        // The 18:9 camera (half-width 11.5 * 1080 / 2400 = 5.2) shows the runner at x 4.8; the 16:9 size 9.6 would give 4.3.
        Assert.Contains("DogeRun(Clone) @ 4.80", tall);
        string[] tallLayout = tall.Split("Layout: ")[1].Split(' ', 3), normalLayout = normal.Split("Layout: ")[1].Split(' ', 3);
        Assert.Equal("(1150.00, 2300.00)", tallLayout[0] + " " + tallLayout[1]);
        Assert.Equal("(1080.00, 1920.00)", normalLayout[0] + " " + normalLayout[1]);
        Assert.NotEqual(tallLayout[2].Split('\n')[0], normalLayout[2].Split('\n')[0]);
    }
}
