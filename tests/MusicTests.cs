using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

public class MusicTests
{
    // Prints the clip on MusicSystem's music source (the host names each clip after its BGMName) and whether it plays.
    private static readonly Action<Assembly> Bgm = game =>
    {
        object music = GameRun.Instance(game, "MusicSystem");
        object source = music.GetType().GetField("BGM", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(music);
        object clip = source.GetType().GetProperty("clip").GetValue(source);
        Console.WriteLine("Audio: " + clip.GetType().GetProperty("name").GetValue(clip) + " " + source.GetType().GetProperty("isPlaying").GetValue(source));
    };

    // Prints the clip of the last one-shot on MusicSystem's sound source.
    private static readonly Action<Assembly> Sound = game =>
    {
        object music = GameRun.Instance(game, "MusicSystem");
        object source = music.GetType().GetField("Sound", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(music);
        object clip = source.GetType().GetProperty("lastOneShot").GetValue(source);
        Console.WriteLine("Audio: sound " + clip.GetType().GetProperty("name").GetValue(clip));
    };

    private static string[] Run(params object[] commands)
    {
        string save = GameRun.NewSave();
        GameRun.WriteSave(save, "Finish_All", 20, 5000, "Doge1_13", "Doge1_13");
        string file = Path.Combine(save, "GameSave.dat");
        File.WriteAllText(file, File.ReadAllText(file)[..^2] + ",{}]}");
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
