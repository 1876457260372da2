/*
 * Mutes music and sound in one run, then starts again on the same save folder to check that the
 * mute outlasts the restart and that the music switch brings the music back.
 */
using Xunit;

public class OptionTests
{
    [Fact]
    public void SwitchesMuteAndStayMutedOnTheNextStartAndRateOpensTheStore()
    {
        string save = MergeTests.Save(1, 0, "Doge1_1", "Doge1_1");
        string first = GameRun.Run(save, "wait 1", "tap GameObjectButtonOption", "tap GameObjectImageMusic", "tap GameObjectImageSound",
            "tap GameObjectButtonRate", "quit");
        // Splitting at the option button's name parts the second run's output: second[0] is what
        // printed before the option tap, second[1] what the taps after it printed.
        string[] second = GameRun.Run(save, "wait 1", "tap GameObjectButtonOption", "tap GameObjectImageMusic", "quit").Split("GameObjectButtonOption");
        Assert.Contains("OpenURL: market://details?id=com.mergepets.game", first);
        Assert.Contains("Audio: sound ButtonYes", first);
        // The next start is silent, the option button's sound too, until the music is switched on.
        Assert.DoesNotContain("Audio:", second[0]);
        Assert.Contains("Audio: play Stage1", second[1]);
    }
}
