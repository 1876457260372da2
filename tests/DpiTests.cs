/*
 * Checks that a taller screen changes the layout. Each run sets SCREEN_HEIGHT before the game
 * loads and drags a pet onto the track. It then reads DpiSystem's private camera, first canvas
 * scaler and money text by reflection and prints them on one "Layout:" line, which the test
 * splits.
 */
using System;
using System.Reflection;
using Xunit;

public class DpiTests
{
    // Prints the main camera's size, the first canvas scaler's reference resolution and the money text's height.
    private static readonly Action<Assembly> Layout = game =>
    {
        object dpi = GameRun.Instance(game, "DpiSystem");
        object scaler = ((Array)dpi.GetType().GetField("CanvasScalersAll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dpi)).GetValue(0);
        object text = dpi.GetType().GetField("RectTransformTextMoney", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dpi);
        object camera = dpi.GetType().GetField("CameraMain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dpi);
        // Prints three values: the orthographic size, the reference resolution as "(x, y)" and the
        // text's anchored position.
        Console.WriteLine("Layout: " + camera.GetType().GetProperty("orthographicSize").GetValue(camera) + " " + scaler.GetType().GetField("referenceResolution").GetValue(scaler) + " " + text.GetType().GetProperty("anchoredPosition").GetValue(text));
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
        // The resolution holds a space, so Split(' ', 4) gives the size, "(x,", "y)" and a last
        // part made of the position followed by all later output.
        string[] tallLayout = tall.Split("Layout: ")[1].Split(' ', 4), normalLayout = normal.Split("Layout: ")[1].Split(' ', 4);
        // A 2400-high screen gives size 11.5 and a 1150 x 2300 reference; 1920 gives 9.6 and 1080
        // x 1920.
        Assert.Equal("11.5 (1150.00, 2300.00)", tallLayout[0] + " " + tallLayout[1] + " " + tallLayout[2]);
        Assert.Equal("9.6 (1080.00, 1920.00)", normalLayout[0] + " " + normalLayout[1] + " " + normalLayout[2]);
        // Only the text up to the first newline is compared, which is the position itself.
        Assert.NotEqual(tallLayout[3].Split('\n')[0], normalLayout[3].Split('\n')[0]);
    }
}
