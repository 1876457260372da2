using System;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

public class OptionTests
{
    /// <summary>The run's game assembly (take it in GameRun.Run's before).</summary>
    internal static Assembly Game(Assembly stubs) => AssemblyLoadContext.GetLoadContext(stubs).LoadFromAssemblyName(new AssemblyName("Game"));

    /// <summary>MusicSystem's AudioSource BGM or Sound as the run left it.</summary>
    internal static dynamic Music(Assembly game, string source)
    {
        Type music = game.GetType("MusicSystem");
        return music.GetField(source, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(music.BaseType.GetProperty("Instance").GetValue(null));
    }

    [Fact]
    public void SwitchesMuteAndStayMutedOnTheNextStartAndRateOpensTheStore()
    {
        string save = MergeTests.Save(1, 0, "Doge1_1", "Doge1_1");
        Assembly game = null;
        string output = GameRun.Run(save, s => game = Game(s), "wait 1", "tap GameObjectButtonOption", "tap GameObjectImageMusic",
            "tap GameObjectImageSound", "tap GameObjectButtonRate", "quit");
        Assert.Contains("OpenURL: market://details?id=com.mergepets.game", output);
        Assert.True(Music(game, "BGM").mute && Music(game, "Sound").mute);

        GameRun.Run(save, s => game = Game(s), "wait 1", "quit");
        Assert.True(Music(game, "BGM").mute && Music(game, "Sound").mute);
    }
}
