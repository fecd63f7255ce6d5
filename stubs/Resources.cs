// A plain stand-in for Unity's Resources: registered assets, else text files from the Resources folder beside the build.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }

        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>What the Resources folder would hold at that path (a prefab, a sprite...).</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;

        /// <summary>A registered asset, else a TextAsset from Resources/path.*, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var asset))
                return asset as T;
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
                return null;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir))
                return null;
            var files = Directory.GetFiles(dir, Path.GetFileName(file) + ".*");
            if (files.Length == 0)
                return null;
            Array.Sort(files, StringComparer.Ordinal);
            var text = new TextAsset(File.ReadAllText(files[0])) { name = Path.GetFileName(path) };
            assets[path] = text;
            return text as T;
        }

        internal static void ResetState() => assets.Clear();
    }
}
