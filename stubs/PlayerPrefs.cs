// A plain stand-in for Unity's PlayerPrefs: kept in a file in Application.persistentDataPath, read on first use, written on Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values;
        static string loadedFrom;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) => Values[key] = value;

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) => Values[key] = value ?? "";

        /// <summary>One line a key: type, key and value separated by tabs, escaped.</summary>
        public static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : "s";
                string value = pair.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)pair.Value;
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, text.ToString());
        }

        internal static void DropCache() => values = null;

        static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        static Dictionary<string, object> Values
        {
            get
            {
                // Unlike Unity, which keeps preferences apart from persistentDataPath, this stub
                // reloads from the file whenever persistentDataPath changes, so values set but not
                // saved before the change are lost.
                if (values != null && loadedFrom == FilePath)
                    return values;
                values = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (!File.Exists(FilePath))
                    return values;
                foreach (var line in File.ReadAllText(FilePath).Split('\n'))
                {
                    var parts = line.Split('\t');
                    if (parts.Length != 3)
                        continue;
                    string key = Unescape(parts[1]), value = Unescape(parts[2]);
                    if (parts[0] == "i")
                        values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                    else
                        values[key] = value;
                }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length)
                {
                    result.Append(s[i]);
                    continue;
                }
                char c = s[++i];
                result.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return result.ToString();
        }
    }
}
