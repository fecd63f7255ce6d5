// Plain stand-in for the Firebase analytics plug-in: every event is printed, nothing is sent.
using System;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly string Value;

        public Parameter(string name, string value) { Name = name; Value = value; }
        /// <summary>
        /// The long is kept here as invariant-culture text, while Firebase sends a long parameter
        /// as a number.
        /// </summary>
        public Parameter(string name, long value) { Name = name; Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }

        public override string ToString() => Name + "=" + Value;
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Console.WriteLine("[Analytics] event " + name);

        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            LogEvent(name, new Parameter(parameterName, parameterValue));

        public static void LogEvent(string name, string parameterName, long parameterValue) =>
            LogEvent(name, new Parameter(parameterName, parameterValue));

        public static void LogEvent(string name, params Parameter[] parameters) =>
            Console.WriteLine("[Analytics] event " + name + string.Concat(parameters.Select(p => " " + p)));

        public static void SetCurrentScreen(string screenName, string screenClass) =>
            Console.WriteLine("[Analytics] screen " + screenName + " (" + screenClass + ")");
    }
}
