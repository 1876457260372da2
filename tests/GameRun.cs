using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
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
    /// Runs the commands; before, when given, gets the run's stand-in assembly (a test's own calls).
    /// </summary>
    public static string Run(string save, Action<Assembly> before, params string[] commands)
    {
        var context = new GameContext();
        Assembly host = context.LoadFromAssemblyName(new AssemblyName("Host"));
        before?.Invoke(context.LoadFromAssemblyName(new AssemblyName("Stubs")));
        TextWriter console = Console.Out, error = Console.Error;
        var output = new StringWriter();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", save);
        try
        {
            Console.SetOut(output);
            Console.SetError(output);
            host.GetType("Program").GetMethod("Run").Invoke(null, new object[] { new StringReader(string.Join("\n", commands) + "\n") });
        }
        finally
        {
            Console.SetOut(console);
            Console.SetError(error);
            context.Unload();
        }
        return output.ToString();
    }

    public static string Run(string save, params string[] commands)
    {
        return Run(save, null, commands);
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
