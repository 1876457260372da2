using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

public class OptionTests
{
    // Prints whether MusicSystem's music and sound sources are muted (nothing on screen shows it).
    private static readonly Action<Assembly> Mutes = game =>
        Console.WriteLine("mutes: " + MusicTests.Source(game, "BGM").mute + " " + MusicTests.Source(game, "Sound").mute);

    [Fact]
    public void SwitchesMuteAndStayMutedOnTheNextStartAndRateOpensTheStore()
    {
        string save = MergeTests.Save(1, 0, "Doge1_1", "Doge1_1");
        string first = GameRun.Run(save, "wait 1", Mutes, "tap GameObjectButtonOption", "tap GameObjectImageMusic", "tap GameObjectImageSound",
            Mutes, "tap GameObjectButtonRate", "quit");
        string second = GameRun.Run(save, "wait 1", Mutes, "tap GameObjectButtonOption", "tap GameObjectImageMusic", Mutes, "quit");
        Assert.Contains("OpenURL: market://details?id=com.mergepets.game", first);
        Assert.Equal(new[] { "False False", "True True", "True True", "False True" }, Regex.Matches(first + second, "mutes: (.*)").Select(m => m.Groups[1].Value));
    }
}
