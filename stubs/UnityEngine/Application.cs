// Stand-in for UnityEngine.Application (Unity engine): a player build on Android; the device's language from
// SYSTEM_LANGUAGE, network from INTERNET_REACHABILITY, data folder from PERSISTENT_DATA_PATH.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static string identifier => "com.mergepets.game";
        /// <summary>Env SYSTEM_LANGUAGE (a SystemLanguage name) if set, else English.</summary>
        public static SystemLanguage systemLanguage => Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), out SystemLanguage language) ? language : SystemLanguage.English;
        /// <summary>Env INTERNET_REACHABILITY (a NetworkReachability name) if set, else ReachableViaLocalAreaNetwork.</summary>
        public static NetworkReachability internetReachability => Enum.TryParse(Environment.GetEnvironmentVariable("INTERNET_REACHABILITY"), out NetworkReachability reachability) ? reachability : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; }

        /// <summary>Env PERSISTENT_DATA_PATH if set, else LocalApplicationData/MergePets; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MergePets");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit() => Engine.Quit();
    }
}
