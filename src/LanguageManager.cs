using System.Globalization;

/// <summary>
/// The texts shown and sent by the game, in English only. Numbers are formatted without the
/// device's culture, so a coin figure always reads back with its commas removed.
/// </summary>
public static class LanguageManager
{
    /// <summary>
    /// The selected difficulty and its best score, e.g. "Normal\nBEST 12,345".
    /// </summary>
    public static string GetBestScoreForStartBtn()
    {
        var difficulty = DifficultyData.SelectedDifficulty;
        return difficulty + "\nBEST " + DataManager.GetBestScore(difficulty).ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Only the figure with thousands commas, e.g. 1234567 gives "1,234,567". CountDownText parses
    /// it back, so nothing else may be added.
    /// </summary>
    public static string GetPortalCoinTx(int coin)
    {
        return coin.ToString("N0", CultureInfo.InvariantCulture);
    }

    public static string GetPortalRocketUnlockCoin(int coin)
    {
        return coin.ToString("N0", CultureInfo.InvariantCulture) + " coins";
    }

    public static string GetNorificationMessage()
    {
        return "Your rocket is ready. Come back and beat your best score!";
    }

    public static string GetShareMassage()
    {
        return "Steer your rocket through the falling blocks! ";
    }

    /// <summary>
    /// Put before the share message when a run is shared.
    /// </summary>
    public static string GetResultShareMessage(string score)
    {
        return "I scored " + score + " points! ";
    }
}
