/*
 * Checks the back key with the option and album popups open. Each escape closes the top popup, the
 * next one opens the quit popup, and one more closes it again. A tap on that popup's Yes then
 * misses, and only after the popup is reopened does Yes end the game. Splitting the output on "key
 * escape" gives the state after each press.
 */
using Xunit;

public class EscapeTests
{
    [Fact]
    public void BackKeyClosesPopupsInOrderThenAsksToQuitAndYesEnds()
    {
        string save = GameRun.NewSave("Finish_One_Stage", 3, 5000, "Doge1_3", "Doge1_3");
        string output = GameRun.Run(save, "wait 1", "tap GameObjectButtonOption", "tap GameObjectButtonAlbum", "screen",
            "key escape", "screen", "key escape", "screen", "key escape", "screen", "key escape", "screen",
            "tap PopupQuit/GameObjectButtonYes", "key escape", "tap PopupQuit/GameObjectButtonYes", "screen", "quit");
        string[] after = output.Split("key escape");
        Assert.Contains("PopupAlbum @", after[0]);
        Assert.DoesNotContain("PopupAlbum @", after[1]);
        Assert.Contains("PopupOption @", after[1]);
        Assert.DoesNotContain("PopupOption @", after[2]);
        Assert.DoesNotContain("PopupQuit @", after[2]);
        Assert.Contains("PopupQuit @", after[3]);
        Assert.DoesNotContain("PopupQuit @", after[4]);
        // A closed popup waits off the screen, out of a finger's reach.
        Assert.Contains("PopupQuit/GameObjectButtonYes: not hit", after[4]);
        Assert.DoesNotContain("Game Quit", after[4]);
        Assert.Contains("Game Quit", after[5]);
        // The output ends at the Yes tap, so nothing is printed after it: neither the last screen
        // nor the quit command.
        Assert.EndsWith("tap CanvasPopup/PopupQuit/GameObjectButtonYes", output.TrimEnd());
        Assert.DoesNotContain("Exception", output);
    }
}
