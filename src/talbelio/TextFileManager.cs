using System.Collections.Generic;

namespace talbelio {
    /// <summary>
    /// Reads tab-separated text: one string array per non-empty line.
    /// </summary>
    public static class TextFileManager {
        public static List<string[]> FormatTsvToList(string text) {
            List<string[]> list = new List<string[]>();
            foreach(string line in text.Split('\n')) {
                // Files saved with Windows line ends keep a '\r' before each '\n'.
                string row = line.TrimEnd('\r');
                if(row.Length == 0) continue;
                list.Add(row.Split('\t'));
            }
            return list;
        }
    }
}
