/*
 * Checks which music and sounds play. Run starts a Finish_All save with an empty second stage,
 * adds quit, and keeps only the text after each "Audio: " line. Switching stages plays each
 * stage's music. The speed-up button plays SpeedUp1 until the boost ends within 150 seconds, then
 * Stage1 again. Buying plays ShopMoneyBuy.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class MusicTests
{
    /// <summary>What was heard: "play" and the music's clip (named after its BGMName), "sound" and a sound's.</summary>
    private static string[] Run(params object[] commands)
    {
        string save = GameRun.NewSave("Finish_All", 20, 5000, "Doge1_13", "Doge1_13");
        GameRun.EditStages(save, stages => stages.Add(new JsonObject()));
        string output = GameRun.Run(save, commands.Append("quit").ToArray());
        Assert.DoesNotContain("Exception", output);
        // The regex dot does not match a newline, so each capture ends at the end of its line.
        return Regex.Matches(output, @"Audio: (.*)").Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void EachStagePlaysItsMusic()
    {
        Assert.Equal(new[] { "play Stage1", "play Stage2", "play Stage1" }, Run("wait 1",
            "tap GameObjectButtonSwitchStage", "wait 2", "tap GameObjectButtonSwitchStage", "wait 2").Where(a => a.StartsWith("play")));
    }

    [Fact]
    public void SpeedUpMusicPlaysWhileBoostedThenStageMusicAgain()
    {
        Assert.Equal(new[] { "play Stage1", "play SpeedUp1", "play Stage1" },
            Run("wait 1", "tap SpeedUpGroup/GameObjectButtonSpeedUp", "wait 150").Where(a => a.StartsWith("play")));
    }

    [Fact]
    public void BuyingPlaysItsSound()
    {
        // Last() is the final sound heard, the one the buy played.
        Assert.Equal("sound ShopMoneyBuy", Run("wait 1", "tap GameObjectButtonBuy").Last());
    }
}
