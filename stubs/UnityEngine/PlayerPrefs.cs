// Stand-in for UnityEngine.PlayerPrefs (Unity engine): keys kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        /// <summary>Drops the loaded keys so the next read loads them again (a new run may use another folder).</summary>
        internal static void Forget() => store = null;

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;

        /// <summary>
        /// Unity keeps set values in memory until Save or quit. This stub writes the whole file on
        /// each set, as does DeleteKey.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; Save(); }

        public static void DeleteKey(string key) { Remove(key); Save(); }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
        }
    }
}
