/*
 * Checks GameData, DifficultyData, WeaponData, RocketManager, DataManager, LoginBonusManager and
 * BestScoreManager directly, with no scene. xUnit builds a new instance for every test, so the
 * constructor gives each one a fresh save: Player reset, persistentDataPath on a new temporary
 * directory, difficulty set to Normal. The assembly attribute runs tests one at a time, because
 * this state is static and shared by every test class. GameData starts from Playing status, in
 * which passes and level-ups count.
 */
using System;
using System.IO;
using System.Linq;
using talbelio;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules the game rests on, through the game's own classes on a fresh save.
/// </summary>
public class RuleTests
{
    public RuleTests()
    {
        Player.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        DifficultyData.SelectedDifficulty = Difficulty.Normal;
    }

    private static GameData PlayingData()
    {
        var data = new GameData();
        data.gameStatus = GameStatus.Playing;
        return data;
    }

    [Fact]
    public void LevelRisesOncePerLvUpTimeAndOneLevelAFrame()
    {
        var data = PlayingData();
        // Exactly 10 s does not level up, the next 0.01 s does, and a single 100 s frame still
        // raises only one level.
        Assert.False(data.UpdateFrame(10f));
        Assert.True(data.UpdateFrame(0.01f));
        Assert.Equal(1, data.LV);
        Assert.True(data.UpdateFrame(100f));
        Assert.Equal(2, data.LV);
    }

    [Fact]
    public void DebrisIntervalFollowsItsThreeBands()
    {
        var data = PlayingData();
        var times = new float[21];
        times[0] = data.DebriTime;
        for (int lv = 1; lv <= 20; lv++)
        {
            // Each 10.01 s frame raises exactly one level, so times[lv] is the interval at that
            // level.
            data.UpdateFrame(10.01f);
            times[lv] = data.DebriTime;
        }
        // The interval drops 0.2 a level to 0.4 at LV 3, then 0.05 a level to 0.1 at LV 9, holds
        // at LV 10, and is 0.05 by LV 20, where MeteoTime is 10.
        Assert.Equal(1f, times[0], 3);
        Assert.Equal(0.4f, times[3], 3);
        Assert.Equal(0.35f, times[4], 3);
        Assert.Equal(0.1f, times[9], 3);
        Assert.Equal(0.1f, times[10], 3);
        Assert.Equal(0.05f, times[20], 3);
        Assert.Equal(10f, data.MeteoTime);
    }

    [Fact]
    public void ScoreGrowsWithLevelAndDifficulty()
    {
        var data = PlayingData();
        data.PassDebri(1);
        Assert.Equal(1ul, data.Score);
        data.UpdateFrame(10.01f);
        data.UpdateFrame(10.01f);
        data.PassDebri(1);
        // A scale-1 pass scores 1 at LV 0 and 6 at LV 2 on Normal; on Hard at LV 2 scale 2 scores
        // 22 and costs 20 energy. Once the run is over, a pass adds nothing.
        Assert.Equal(7ul, data.Score);

        DifficultyData.SelectedDifficulty = Difficulty.Hard;
        var hard = PlayingData();
        hard.UpdateFrame(10.01f);
        hard.UpdateFrame(10.01f);
        hard.PassDebri(2);
        Assert.Equal(22ul, hard.Score);
        Assert.Equal(20f, hard.GetDebriDamage(2));

        hard.gameStatus = GameStatus.GameOver;
        hard.PassDebri(2);
        Assert.Equal(22ul, hard.Score);
    }

    [Fact]
    public void RunCoinsStayWithinTheCapAndOneCoinBornsPer10000Points()
    {
        var data = PlayingData();
        data.AddCoin(20000);
        // Run coins clamp to 0 through 9999.
        Assert.Equal(9999, data.Coin);
        data.AddCoin(-30000);
        Assert.Equal(0, data.Coin);

        Assert.False(data.GetIsBornCoinByScore());
        // Two 5000-point passes reach 10000, which allows one coin; the flag is spent on the first
        // read.
        for (int i = 0; i < 2; i++)
            data.PassDebri(5000);
        Assert.True(data.GetIsBornCoinByScore());
        Assert.False(data.GetIsBornCoinByScore());
    }

    [Fact]
    public void EncryptedRunDataComesBackExactly()
    {
        var data = PlayingData();
        data.PassDebri(1234);
        data.HitCoin();
        data.BonusCoin = 7;
        // DecriptData restores this snapshot and drops the later pass, coin and BonusCoin change:
        // 1244 is 1234 passed plus the 10 HitCoin added.
        data.EncriptData();
        data.PassDebri(50);
        data.HitCoin();
        data.BonusCoin = 0;

        data.DecriptData();
        Assert.Equal(1244ul, data.Score);
        Assert.Equal(1, data.Coin);
        Assert.Equal(7, data.BonusCoin);
    }

    [Fact]
    public void BonusCoinsAndDifficultyStepsKeepTheirBounds()
    {
        // Bonus coins run from 1 at score 0 through 6 at 130000 to 25 at ten million.
        Assert.Equal(1, DifficultyData.GetBonusCoinByDifficulty(0));
        Assert.Equal(6, DifficultyData.GetBonusCoinByDifficulty(130000));
        Assert.Equal(25, DifficultyData.GetBonusCoinByDifficulty(10000000));

        DifficultyData.SelectedDifficulty = Difficulty.Easy;
        // Steps clamp at Easy and at Deadly, four steps above it; SetDifficulty(2) selects Hard.
        DifficultyData.ChangeDifficulty(-1);
        Assert.Equal(Difficulty.Easy, DifficultyData.SelectedDifficulty);
        for (int i = 0; i < 4; i++)
            DifficultyData.ChangeDifficulty(1);
        Assert.Equal(Difficulty.Deadly, DifficultyData.SelectedDifficulty);
        DifficultyData.SetDifficulty(2);
        Assert.Equal(Difficulty.Hard, DifficultyData.SelectedDifficulty);
    }

    [Fact]
    public void WeaponIntervalShrinksByLevel()
    {
        // With MachineGun at 1.82 on lv 1, lv 5 at 1.1 means 0.18 less per level.
        Assert.Equal(1.1f, WeaponData.GetInterval(WeaponType.MachineGun, 5), 3);
        Assert.Equal(3.5f, WeaponData.GetInterval(WeaponType.WideGun, 0), 3);
    }

    [Fact]
    public void RocketTableReadsEveryRocketWithItsWeapon()
    {
        Assert.Equal(12, RocketManager.Length);
        var rockets = Enumerable.Range(0, RocketManager.Length).Select(RocketManager.GetData).ToArray();
        Assert.Equal(0, rockets[0].UnlockCoin);
        Assert.All(rockets, r => Assert.InRange(r.AttackLv, 0, 10));
        Assert.All(rockets, r => Assert.Equal(r.MaxEnergy, r.Energy));
        foreach (WeaponType type in Enum.GetValues(typeof(WeaponType)))
            Assert.Contains(rockets, r => r.AttackType == type);
        // A rocket's idle time is its weapon's interval at its own attack level.
        Assert.Equal(WeaponData.GetInterval(rockets[1].AttackType, rockets[1].AttackLv), rockets[1].AttackIdleTime);
    }

    [Fact]
    public void CoinsAreSpentOnlyWhenTheyCoverThePrice()
    {
        DataManager.AddCoin(300);
        // A price above the balance spends nothing; AdjustCoin keeps the balance between 0 and
        // 9999999.
        Assert.False(DataManager.UseCoin(500));
        Assert.Equal(300, DataManager.Coin);
        Assert.True(DataManager.UseCoin(300));
        Assert.Equal(0, DataManager.Coin);
        Assert.Equal(0, DataManager.AdjustCoin(-5));
        Assert.Equal(9999999, DataManager.AdjustCoin(int.MaxValue));
    }

    [Fact]
    public void BestScoreIsKeptPerDifficultyAndReviewFlagsOnce()
    {
        // A best counts only when strictly higher, and bests are kept per difficulty.
        Assert.True(DataManager.SetScoreReturnIsBest(Difficulty.Easy, 500));
        Assert.False(DataManager.SetScoreReturnIsBest(Difficulty.Easy, 500));
        Assert.True(DataManager.SetScoreReturnIsBest(Difficulty.Hard, 10));
        Assert.Equal(500ul, DataManager.GetBestScore(Difficulty.Easy));

        // Each review kind is flagged on its own, once it has been shown.
        Assert.False(DataManager.WasReview(DataManager.Review.Score));
        DataManager.PopedReview(DataManager.Review.Score);
        Assert.True(DataManager.WasReview(DataManager.Review.Score));
        Assert.False(DataManager.WasReview(DataManager.Review.DailyBonus));
    }

    [Fact]
    public void DailyBonusTakesItsPlaceInTheSevenDayCycle()
    {
        Assert.True(LoginBonusManager.IsShowBonusPop);
        Assert.Equal(1, LoginBonusManager.GetBonusType());
        LoginBonusManager.AcceptBonus();
        Assert.False(LoginBonusManager.IsShowBonusPop);
        Assert.Equal(1, LoginBonusManager.GetBonusType());
        int firstDay = DataManager.Coin;
        Assert.True(firstDay > 0);
        // A second accept on the same day pays nothing.
        LoginBonusManager.AcceptBonus();
        Assert.Equal(firstDay, DataManager.Coin);

        // Seven days taken, the last one yesterday: today starts the cycle again.
        PlayerPrefs.SetInt("LoginBonusCount", 7);
        PlayerPrefs.SetString("LoginBonusLastDay", DateTime.Today.AddDays(-1).ToString("yyyyMMdd"));
        Assert.True(LoginBonusManager.IsShowBonusPop);
        Assert.Equal(1, LoginBonusManager.GetBonusType());
    }

    [Fact]
    public void LocalRankingKeepsTheTop20WithDates()
    {
        var ranking = new BestScoreManager();
        // A score of 0 isn't ranked; 1000 enters at index 0.
        Assert.Equal(-1, ranking.SetNewScore(0));
        for (int score = 1; score <= 25; score++)
            ranking.SetNewScore(score * 10);
        Assert.Equal(0, ranking.SetNewScore(1000));
        ranking.SaveRanking(true);

        // Clears Player so the new manager reads the ranking back from the save.
        Player.Reset();
        var read = new BestScoreManager().Ranking;
        Assert.Equal(20, read.Count);
        Assert.Equal(1000, read[0].score);
        // 250 down to 70 are the best 19 of the 25 scores; 60 and lower are dropped.
        Assert.Equal(250, read[1].score);
        Assert.Equal(70, read[19].score);
        Assert.Equal(DateTime.Today, read[0].dateTime.Date);
    }
}
