using System;
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs: coins, rockets, best scores, settings and the
/// flags of one-time prompts. Changes stay in memory until Save, except the settings and a new
/// best score, which save at once.
/// </summary>
public static class DataManager
{
    #region ### Define ###

    public enum Review
    {
        Score,
        UnlockBall,
        DailyBonus
    }

    private const string COIN = "Coin";
    private const string TUTORIALED = "Tutorialed";
    private const string SELECTED_ROCKET_ID = "SelectedRocketId";
    private const string UNLOCK_ROCKET = "UnlockRocket_";
    private const string BEST_SCORE = "BestScore_";
    private const string REVIEW = "Review_";
    private const string GDPR = "Gdpr";
    private const string SETTING = "Setting_";
    private const string NO_ADS = "NoAds";

    private const int MAX_COIN = 9999999;

    #endregion

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    #region ### Coin ###

    public static int Coin
    {
        get { return PlayerPrefs.GetInt(COIN, 0); }
    }

    /// <summary>
    /// The sum is taken in a long, so a large gain stops at the maximum instead of wrapping.
    /// </summary>
    public static void AddCoin(int coin)
    {
        long total = (long)Coin + coin;
        PlayerPrefs.SetInt(COIN, (int)Math.Max(0, Math.Min(MAX_COIN, total)));
    }

    /// <summary>
    /// Spends the coins and returns true, or returns false and changes nothing when they are short.
    /// </summary>
    public static bool UseCoin(int coin)
    {
        if(coin < 0 || Coin < coin)
            return false;

        PlayerPrefs.SetInt(COIN, Coin - coin);
        return true;
    }

    /// <summary>
    /// Keeps a coin figure within 0..9999999, e.g. -5 gives 0.
    /// </summary>
    public static int AdjustCoin(int coin)
    {
        return Math.Max(0, Math.Min(MAX_COIN, coin));
    }

    #endregion

    #region ### Tutorial ###

    public static bool GetTutorialed()
    {
        return PlayerPrefs.GetInt(TUTORIALED, 0) == 1;
    }

    public static void EndTutorial()
    {
        PlayerPrefs.SetInt(TUTORIALED, 1);
    }

    #endregion

    #region ### Rocket ###

    public static int GetSelectedRocketId()
    {
        return PlayerPrefs.GetInt(SELECTED_ROCKET_ID, 0);
    }

    public static void SetSelectedRocketId(int rocketId)
    {
        PlayerPrefs.SetInt(SELECTED_ROCKET_ID, rocketId);
    }

    public static bool IsUnlockRocket(int rocketId)
    {
        return PlayerPrefs.GetInt(UNLOCK_ROCKET + rocketId, 0) == 1;
    }

    public static void UnlockRocket(int rocketId, bool isUnlock)
    {
        PlayerPrefs.SetInt(UNLOCK_ROCKET + rocketId, isUnlock ? 1 : 0);
    }

    #endregion

    #region ### Score ###

    /// <summary>
    /// Each difficulty keeps its own best, as text since a ulong does not fit PlayerPrefs' int.
    /// </summary>
    public static ulong GetBestScore(Difficulty difficulty)
    {
        return ulong.Parse(PlayerPrefs.GetString(BEST_SCORE + difficulty, "0"));
    }

    /// <summary>
    /// Stores the score and saves when it beats the difficulty's best; an equal score is not a new
    /// best.
    /// </summary>
    public static bool SetScoreReturnIsBest(Difficulty difficulty, ulong score)
    {
        if(score <= GetBestScore(difficulty))
            return false;

        PlayerPrefs.SetString(BEST_SCORE + difficulty, score.ToString());
        Save();
        return true;
    }

    #endregion

    #region ### Review ###

    public static bool WasReview(Review review)
    {
        return PlayerPrefs.GetInt(REVIEW + review, 0) == 1;
    }

    public static void PopedReview(Review review)
    {
        PlayerPrefs.SetInt(REVIEW + review, 1);
    }

    #endregion

    #region ### GDPR ###

    public static bool IsGdpr
    {
        get { return PlayerPrefs.GetInt(GDPR, 0) == 1; }
    }

    public static void AcceptGdpr()
    {
        PlayerPrefs.SetInt(GDPR, 1);
    }

    #endregion

    #region ### Setting ###

    public static bool IsSe
    {
        get { return IsSettingOn(Setting.Se); }
    }

    public static bool IsVibe
    {
        get { return IsSettingOn(Setting.Vibe); }
    }

    /// <summary>
    /// Settings are on at first; each toggle is saved at once.
    /// </summary>
    public static void ToggleSetting(Setting setting)
    {
        PlayerPrefs.SetInt(SETTING + setting, IsSettingOn(setting) ? 0 : 1);
        Save();
    }

    private static bool IsSettingOn(Setting setting)
    {
        return PlayerPrefs.GetInt(SETTING + setting, 1) == 1;
    }

    #endregion

    #region ### No Ads ###

    /// <summary>
    /// Set once the no-ads product is bought or restored; it turns the interstitials off.
    /// </summary>
    public static bool IsNoAds
    {
        get { return PlayerPrefs.GetInt(NO_ADS, 0) == 1; }
    }

    public static void SetNoAds(bool isNoAds)
    {
        PlayerPrefs.SetInt(NO_ADS, isNoAds ? 1 : 0);
    }

    #endregion
}
