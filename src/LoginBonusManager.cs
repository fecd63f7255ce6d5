using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The daily bonus: the first visit of each day grants coins by the day's place in a 7-day cycle
/// of the days taken so far. Missed days do not reset the cycle.
/// </summary>
public static class LoginBonusManager
{
    #region ### Define ###

    private const string LAST_BONUS_DAY = "LoginBonusLastDay";
    private const string BONUS_COUNT = "LoginBonusCount";
    private const string DAY_FORMAT = "yyyyMMdd";

    // Coins for days 1..7 of the cycle.
    private static readonly int[] bonusCoins = { 100, 150, 200, 250, 300, 400, 1000 };

    private static string Today
    {
        get { return DateTime.Today.ToString(DAY_FORMAT, CultureInfo.InvariantCulture); }
    }

    #endregion

    /// <summary>
    /// True while today's bonus is not taken, the first start included.
    /// </summary>
    public static bool IsShowBonusPop
    {
        get { return PlayerPrefs.GetString(LAST_BONUS_DAY, string.Empty) != Today; }
    }

    /// <summary>
    /// Today's place in the cycle, 1..7. Once today is taken it is already counted, so the place
    /// stays the same before and after. Example: 8 days taken before today gives 2.
    /// </summary>
    public static int GetBonusType()
    {
        int count = PlayerPrefs.GetInt(BONUS_COUNT, 0);
        if(!IsShowBonusPop)
            count--;
        return Math.Max(count, 0) % bonusCoins.Length + 1;
    }

    /// <summary>
    /// Grants today's coins, records the day and saves. A second call on the same day does nothing.
    /// </summary>
    public static void AcceptBonus()
    {
        if(!IsShowBonusPop)
            return;

        DataManager.AddCoin(bonusCoins[GetBonusType() - 1]);
        PlayerPrefs.SetInt(BONUS_COUNT, PlayerPrefs.GetInt(BONUS_COUNT, 0) + 1);
        PlayerPrefs.SetString(LAST_BONUS_DAY, Today);
        DataManager.Save();
    }
}
