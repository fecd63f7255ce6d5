/*
 * Forwards game screens and events to Firebase Analytics, one FirebaseAnalytics call per method.
 * The event and parameter names are fixed here; callers pass only the values.
 */
using Firebase.Analytics;

/// <summary>
/// Sends the screens and events of the game to the analytics service, one event per call.
/// </summary>
public static class AnalyticsManager
{
    public static void LogScreen(string screen, string screenClass)
    {
        FirebaseAnalytics.SetCurrentScreen(screen, screenClass);
    }

    public static void LogEvent(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName);
    }

    public static void LogGameStart(int rocketId)
    {
        FirebaseAnalytics.LogEvent("game_start", "rocket_id", rocketId);
    }

    public static void LogGameResultCoin(int coin, long score)
    {
        // One event carries two typed parameters: coin as an int and score as a long.
        FirebaseAnalytics.LogEvent("game_result", new Parameter("coin", coin), new Parameter("score", score));
    }

    public static void LogCallRewardMovie(string placement)
    {
        FirebaseAnalytics.LogEvent("call_reward_movie", "placement", placement);
    }

    public static void LogShare(string from)
    {
        FirebaseAnalytics.LogEvent("share", "from", from);
    }
}
