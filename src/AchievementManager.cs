using UnityEngine;

/// <summary>
/// The online leaderboard. Both calls sign the player in first when that has not happened yet.
/// </summary>
public static class AchievementManager
{
    private const string LEADERBOARD_ID = "best_score";

    public static void SendScore(long score)
    {
        if(Social.localUser.authenticated)
        {
            ReportScore(score);
            return;
        }

        Social.localUser.Authenticate(success =>
        {
            if(success)
                ReportScore(score);
        });
    }

    public static void ShowRanking()
    {
        if(Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
            return;
        }

        Social.localUser.Authenticate(success =>
        {
            if(success)
                Social.ShowLeaderboardUI();
        });
    }

    private static void ReportScore(long score)
    {
        Social.ReportScore(score, LEADERBOARD_ID, success => { });
    }
}
