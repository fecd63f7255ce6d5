using UnityEngine;

namespace talbelio {
    /// <summary>
    /// Text values kept in PlayerPrefs; Flush writes them out.
    /// </summary>
    public static class GameData {
        public static string GetString(string key, string defaultValue) {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value) {
            PlayerPrefs.SetString(key, value);
        }

        public static void Flush() {
            PlayerPrefs.Save();
        }
    }
}
