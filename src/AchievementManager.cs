using System;
using UnityEngine;

/// <summary>
/// The online leaderboard. Both calls sign the player in first when that has not happened yet.
/// </summary>
public static class AchievementManager
{
    private const string LEADERBOARD_ID = "best_score";

    public static void SendScore(long score)
    {
        SignedIn(() => Social.ReportScore(score, LEADERBOARD_ID, success => { }));
    }

    public static void ShowRanking()
    {
        SignedIn(Social.ShowLeaderboardUI);
    }

    /// <summary>
    /// Runs the action at once when signed in, else after a successful sign-in.
    /// </summary>
    private static void SignedIn(Action action)
    {
        if(Social.localUser.authenticated)
        {
            action();
            return;
        }

        Social.localUser.Authenticate(success =>
        {
            if(success)
                action();
        });
    }
}
