using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The video ads. Nothing is ready before Initialize, which waits for the player's consent. A
/// finished rewarded ad runs the callback the scene set last; interstitials stop once no-ads is
/// bought.
/// </summary>
public static class AdManager
{
    #region ### Define ###

    private const string GAME_ID = "1234567";
    private const string REWARD_PLACEMENT = "rewardedVideo";
    private const string INTERSTITIAL_PLACEMENT = "video";

    private static Action sceneCallBack;

    public static bool IsReadyRewardMovie
    {
        get { return Advertisement.isInitialized && Advertisement.IsReady(REWARD_PLACEMENT); }
    }

    public static bool IsReadyInterstitialMovie
    {
        get { return !DataManager.IsNoAds && Advertisement.isInitialized && Advertisement.IsReady(INTERSTITIAL_PLACEMENT); }
    }

    #endregion

    public static void Initialize()
    {
        if(!Advertisement.isInitialized)
            Advertisement.Initialize(GAME_ID);
    }

    public static void SetSceneCallBack(Action callBack)
    {
        sceneCallBack = callBack;
    }

    #region ### Reward Movie ###

    /// <summary>
    /// Without consent the GDPR pop-up opens instead, and its accept callback is the reward. With
    /// no ad ready a short notice shows.
    /// </summary>
    public static void StartRewardMovie()
    {
        if(!DataManager.IsGdpr)
        {
            PopUpManager.ShowGdpr();
            return;
        }

        if(IsReadyRewardMovie)
        {
            var options = new ShowOptions { resultCallback = HandleRewardResult };
            Advertisement.Show(REWARD_PLACEMENT, options);
        }
        else
        {
            PopUpManager.ShowNotReadyMovie();
        }
    }

    /// <summary>
    /// Only a movie watched to the end is rewarded; a skipped or failed one runs nothing.
    /// </summary>
    private static void HandleRewardResult(ShowResult result)
    {
        if(result == ShowResult.Finished && sceneCallBack != null)
            sceneCallBack();
    }

    #endregion

    #region ### Interstitial ###

    /// <summary>
    /// The placement names where in the game the ad was shown, for the log. Callers check
    /// IsReadyInterstitialMovie first.
    /// </summary>
    public static void StartInterstitial(string placement)
    {
        var options = new ShowOptions { resultCallback = result => Debug.Log("Interstitial " + placement + ": " + result) };
        Advertisement.Show(INTERSTITIAL_PLACEMENT, options);
    }

    #endregion
}
