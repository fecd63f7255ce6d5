// Plain stand-in for Unity's game-services sign-in and leaderboard (Social) and for Handheld.Vibrate.
using System;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in here always succeeds at once; in Unity the result depends on the platform's
            // game service.
            authenticated = true;
            Console.WriteLine("[Social] sign in");
            callback?.Invoke(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[Social] report score " + score + " to " + board);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI() => Console.WriteLine("[Social] show leaderboard");
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[Vibrate]");
    }
}
