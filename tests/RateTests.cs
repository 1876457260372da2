/*
 * Checks when the rate popup appears on a new best pet: at best level 9, and after X again at the
 * next multiple of three. After Yes, which opens the store page, it never appears again. NewBest
 * rewrites the save for each merge, so one save's PlayerPrefs carry the popup state between runs.
 */
using System.Linq;
using Xunit;

public class RateTests
{
    /// <summary>Merges two of the best pet into a new best and closes its tip (PlayerPrefs stay).</summary>
    private static string NewBest(string save, string best, params string[] then)
    {
        // Rewrites the game save at step s14_OpenStage2, level 60, no money, best pet best and
        // three copies of it on places.
        GameRun.WriteSave(save, "s14_OpenStage2", 60, 0, best, best, best);
        // Merges two of the copies, closes the new-pet tip, then runs the caller's extra commands
        // before quitting.
        return GameRun.Run(save, new[] { "wait 1", MergeTests.Merge, "wait 2", "tap TipsNewDoge/GameObjectButtonYes", "wait 1", "screen" }
            .Concat(then).Append("quit").ToArray());
    }

    [Fact]
    public void AtBestPetNineYesOpensTheStoreAndItNeverComesBack()
    {
        string save = GameRun.NewSave();
        string output = NewBest(save, "Doge1_8", "tap PopupRate/GameObjectButtonYes", "wait 1", "screen");
        string[] parts = output.Split("PopupRate/GameObjectButtonYes");
        Assert.Contains("CanvasPopup/PopupRate @ 0.00,0.00", parts[0]);
        Assert.Contains("OpenURL: market://details?id=com.mergepets.game", parts[0]);
        Assert.DoesNotContain("PopupRate @", parts[1]);
        // Merging two Doge1_11 makes best 12, a multiple of three, yet after Yes no popup comes.
        Assert.DoesNotContain("PopupRate @", NewBest(save, "Doge1_11"));
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void XClosesItAndItComesBackAtTheNextMultipleOfThree()
    {
        string save = GameRun.NewSave();
        string[] parts = NewBest(save, "Doge1_8", "tap PopupRate/GameObjectButtonX", "wait 1", "screen").Split("PopupRate/GameObjectButtonX");
        Assert.Contains("CanvasPopup/PopupRate @ 0.00,0.00", parts[0]);
        Assert.DoesNotContain("PopupRate @", parts[1]);
        Assert.DoesNotContain("OpenURL", parts[0] + parts[1]);
        // Best 10 after the X is no multiple of three, so no popup.
        Assert.DoesNotContain("PopupRate @", NewBest(save, "Doge1_9"));
        // Best 12 is the next multiple of three, so the popup returns.
        Assert.Contains("CanvasPopup/PopupRate @ 0.00,0.00", NewBest(save, "Doge1_11"));
    }
}
