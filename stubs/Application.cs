// A plain stand-in for Unity's Application and Debug: the data folder, opening addresses and the log, printed.
using System;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Set by the player program (the save folder).</summary>
        public static string persistentDataPath { get; set; } = "save";

        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");

        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + (message ?? "Null"));

        public static void LogError(object message) => Console.WriteLine("[Error] " + (message ?? "Null"));

        public static void LogException(Exception exception) => Console.WriteLine("[Exception] " + exception);
    }
}
