// Stand-in for UnityEngine.Resources (Unity engine): assets the host registered, and TextAssets from the files under Resources/ beside the build.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
        /// <summary>
        /// Unity also loads .csv and .xml files as TextAssets; only these three are read here.
        /// </summary>
        private static readonly string[] extensions = { ".json", ".txt", ".bytes" };

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Engine.Resource(path);
            if (asset != null) return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            if (texts.TryGetValue(path, out TextAsset text)) return text;
            foreach (string extension in extensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (!File.Exists(file)) continue;
                text = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                texts[path] = text;
                return text;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    }
}
