using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

/// <summary>
/// Starts the host program as the command line does, each run with its own save folder and its own
/// copy of the game's and the engine's static state, feeds it commands and returns what it printed.
/// </summary>
public static class GameRun
{
    private class GameContext : AssemblyLoadContext
    {
        public GameContext() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            bool own = name.Name == "Host" || name.Name == "Game" || name.Name == "Stubs" || name.Name == "Newtonsoft.Json";
            return own ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }

    public static string NewSave()
    {
        string path = Path.Combine(Path.GetTempPath(), "mergepets-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>
    /// Writes a stage-1 save as the game writes it: the tutorial step, level, money, best pet and the
    /// pets on places 0, 1 ... of its 15 (null for an empty place).
    /// </summary>
    public static void WriteSave(string save, string step, int level, long money, string maxDogeID, params string[] places)
    {
        var states = new List<string>();
        for (int i = 0; i < 15; i++)
        {
            string id = i < places.Length ? places[i] : null;
            states.Add(id == null ? "{}" : "{\"ID\":\"" + id + "\"}");
        }
        string stage = "{\"Level\":" + level + ",\"Money\":" + money + ",\"MaxDogeID\":\"" + maxDogeID
            + "\",\"DogeHave\":[\"" + maxDogeID + "\"],\"DogePlaceStates\":[" + string.Join(",", states) + "]}";
        File.WriteAllText(Path.Combine(save, "GameSave.dat"), "{\"NoobStep\":\"" + step + "\",\"StageDatas\":[" + stage + "]}");
    }

    /// <summary>A new save folder holding WriteSave's stage-1 save.</summary>
    public static string NewSave(string step, int level, long money, string maxDogeID, params string[] places)
    {
        string save = NewSave();
        WriteSave(save, step, level, money, maxDogeID, places);
        return save;
    }

    /// <summary>Changes the saved stages (GameSave.dat's StageDatas) in place, e.g. adds stage 2.</summary>
    public static void EditStages(string save, Action<JsonArray> edit)
    {
        string file = Path.Combine(save, "GameSave.dat");
        JsonNode json = JsonNode.Parse(File.ReadAllText(file));
        edit(json["StageDatas"].AsArray());
        File.WriteAllText(file, json.ToJsonString());
    }

    /// <summary>
    /// Hands the host its commands a line at a time; an Action among them is a test's own call into
    /// the running game (given the game's assembly), made before the next line is read.
    /// </summary>
    private class Commands : TextReader
    {
        private readonly object[] items;
        private readonly Assembly game;
        private int next;

        public Commands(object[] items, Assembly game)
        {
            this.items = items;
            this.game = game;
        }

        public override string ReadLine()
        {
            while (next < items.Length)
            {
                object item = items[next++];
                if (item is Action<Assembly> call)
                {
                    call(game);
                }
                else
                {
                    return (string)item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Runs the commands (strings, or Action calls into the game) on the default device; before, when
    /// given, gets the run's stand-in assembly first (a test's own calls, such as a store receipt,
    /// or the device's environment variables).
    /// </summary>
    public static string Run(string save, Action<Assembly> before, params object[] commands)
    {
        foreach (string device in new[] { "SYSTEM_LANGUAGE", "SCREEN_WIDTH", "SCREEN_HEIGHT", "TEST_MODE", "INTERNET_REACHABILITY" })
        {
            Environment.SetEnvironmentVariable(device, null);
        }
        var context = new GameContext();
        Assembly host = context.LoadFromAssemblyName(new AssemblyName("Host"));
        before?.Invoke(context.LoadFromAssemblyName(new AssemblyName("Stubs")));
        Assembly game = context.LoadFromAssemblyName(new AssemblyName("Game"));
        TextWriter console = Console.Out, error = Console.Error;
        var output = new StringWriter();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", save);
        try
        {
            Console.SetOut(output);
            Console.SetError(output);
            host.GetType("Program").GetMethod("Run").Invoke(null, new object[] { new Commands(commands, game) });
        }
        finally
        {
            Console.SetOut(console);
            Console.SetError(error);
            context.Unload();
        }
        return output.ToString();
    }

    public static string Run(string save, params object[] commands)
    {
        return Run(save, null, commands);
    }

    /// <summary>
    /// The running game's SingletonMono&lt;T&gt;.Instance of the type named.
    /// </summary>
    public static object Instance(Assembly game, string type)
    {
        return game.GetType("SingletonMono`1").MakeGenericType(game.GetType(type)).GetProperty("Instance").GetValue(null);
    }

    /// <summary>
    /// The number in the first group of the last match of the pattern.
    /// </summary>
    public static long Last(string output, string pattern)
    {
        MatchCollection matches = Regex.Matches(output, pattern);
        if (matches.Count == 0)
        {
            throw new Exception("no match for " + pattern + " in:\n" + output);
        }
        return long.Parse(matches[matches.Count - 1].Groups[1].Value.Replace(",", ""));
    }
}
