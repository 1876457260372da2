using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class AlbumTests
{
    /// <summary>Had: Corgi (Doge1_3, page 0 slot 2) on the board and the best pet Boxer (Doge1_9, page 1 slot 0).</summary>
    private static string Save() => GameRun.NewSave("s13_RatePopup", 5, 5000, "Doge1_9", "Doge1_3");

    /// <summary>The page dot drawn in the current-page colour (the reddest; the host prints no colours).</summary>
    private static int RedDot(Assembly game)
    {
        Type album = game.GetType("PopupAlbum");
        object popup = game.GetType("UIStation").GetMethod("Canvas").MakeGenericMethod(album).Invoke(null, null);
        var dots = (IList)album.GetField("ImagesPageDot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
        var reds = new List<float>();
        foreach (dynamic dot in dots) reds.Add((float)dot.color.r);
        return reds.IndexOf(reds.Max());
    }

    [Fact]
    public void AlbumShowsHadPetsAndSwipeMovesPageAndDot()
    {
        var dots = new List<int>();
        Action<Assembly> dot = game => dots.Add(RedDot(game));
        // The swipe goes left from Corgi toward the page's first slot, which the page carries along.
        string output = GameRun.Run(Save(), "wait 1", "tap GameObjectButtonAlbum", "wait 1", "screen", dot,
            "drag AlbumGroupElement0 AlbumGroupElement0/ImagesDoge_0", "wait 1", "screen", dot, "quit");
        Assert.Equal(new[] { 0, 1 }, dots);
        int swipe = output.IndexOf("drag CanvasAlbum");
        string page0 = output.Substring(0, swipe), page1 = output.Substring(swipe);
        Assert.Contains("AlbumGroupElement0/TextsName_2: Corgi", page0);
        Assert.DoesNotContain("AlbumGroupElement0/TextsName_0", page0);
        Assert.DoesNotContain("Boxer", page0);
        Assert.Contains("AlbumGroupElement1/TextsName_0: Boxer", page1);
        Assert.DoesNotContain("Corgi", page1);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void HadPetOpensItsCardAndShareHandsOnCapture()
    {
        string save = Save();
        string output = GameRun.Run(save, "wait 1", "tap GameObjectButtonAlbum", "wait 1", "tap AlbumGroupElement0/ImagesDoge_2",
            "wait 1", "screen", "tap PopupShare/GameObjectButtonShare", "wait 1", "quit");
        Assert.Contains("PopupShare/TextName: Corgi", output);
        Assert.Contains("NativeShare: share " + save + "/ScreenShot.png", output);
    }
}
