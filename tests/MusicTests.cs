using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class MusicTests
{
    /// <summary>MusicSystem's audio source of that field name (BGM or Sound).</summary>
    internal static dynamic Source(Assembly game, string name)
    {
        object music = GameRun.Instance(game, "MusicSystem");
        return music.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(music);
    }

    // The music's clip (the host names each clip after its BGMName) and whether it plays; the last sound.
    private static readonly Action<Assembly> Bgm = game => Console.WriteLine("Audio: " + Source(game, "BGM").clip.name + " " + Source(game, "BGM").isPlaying);

    private static readonly Action<Assembly> Sound = game => Console.WriteLine("Audio: sound " + Source(game, "Sound").lastOneShot.name);

    private static string[] Run(params object[] commands)
    {
        string save = GameRun.NewSave("Finish_All", 20, 5000, "Doge1_13", "Doge1_13");
        GameRun.EditStages(save, stages => stages.Add(new JsonObject()));
        string output = GameRun.Run(save, commands.Append("quit").ToArray());
        Assert.DoesNotContain("Exception", output);
        return Regex.Matches(output, @"Audio: (.*)").Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void EachStagePlaysItsMusic()
    {
        Assert.Equal(new[] { "Stage1 True", "Stage2 True", "Stage1 True" }, Run("wait 1", Bgm,
            "tap GameObjectButtonSwitchStage", "wait 2", Bgm, "tap GameObjectButtonSwitchStage", "wait 2", Bgm));
    }

    [Fact]
    public void SpeedUpMusicPlaysWhileBoostedThenStageMusicAgain()
    {
        Assert.Equal(new[] { "SpeedUp1 True", "Stage1 True" }, Run("wait 1", "tap SpeedUpGroup/GameObjectButtonSpeedUp", "wait 1", Bgm, "wait 150", Bgm));
    }

    [Fact]
    public void BuyingPlaysItsSound()
    {
        Assert.Equal(new[] { "sound ShopMoneyBuy" }, Run("wait 1", "tap GameObjectButtonBuy", Sound));
    }
}
