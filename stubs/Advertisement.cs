// Plain stand-in for the Unity Ads service: no ad is shown, a shown ad is reported finished at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Tests set this false to have no ad ready.
        public static bool HasFill = true;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Console.WriteLine("[Ads] initialize " + gameId + (testMode ? " (test mode)" : ""));
        }

        internal static void ResetState()
        {
            isInitialized = false;
            HasFill = true;
        }

        public static bool IsReady(string placementId) => isInitialized && HasFill;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[Ads] show " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
