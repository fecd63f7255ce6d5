/*
 * Holds one session's numbers and the rules that change them over time. The constructor reads the
 * difficulty settings and computes the first spawn intervals and score ratio. UpdateFrame then
 * adds play time and raises the game level every lvUpTime seconds, recomputing those values at
 * each rise. Score grows only while the status is Playing, through a fractional accumulator, and
 * coins are clamped to 0..9999. Score and coin counters can also be written out to encrypted
 * strings and restored from them.
 */
using UnityEngine;

public class GameData
{
    public GameStatus gameStatus; 
    
    private bool wasAskedContinue;
    public bool WasAskedContinue
    {
        get => wasAskedContinue;
        set => wasAskedContinue = value;
    }
    private bool hadContinued;
    public bool HadContinued
    {
        get => hadContinued;
        set => hadContinued = value;
    }
    
    private int lvUpTime = 10;
    private float playTime;
    private int difficultyLv;
    private int gameLv;
    public int LV
    {
        get
        {
            // LV is the time-based level plus the starting level from difficulty; the debris
            // interval, meteor interval and score ratio are all computed from it.
            return gameLv + difficultyLv;
        }
    }
    
    private ulong score;
    public ulong Score
    {
        get { return score; }
    }
    /// <summary>
    /// This accumulator keeps the part below one point, so small gains are not lost between calls.
    /// </summary>
    private float scoreF;
    private float scoreRatio = DEFAULT_SCORE_RATIO;
    private const float DEFAULT_SCORE_RATIO = 1f;
    private const float LV_PER_SCORE_RATIO = 2.5f;
	private float difficultyScoreRatio;
    
    private int coin;
    public int Coin
    {
       get
        {
            return coin;
        }
    }
    
    private int bonusCoin;

    public int BonusCoin
    {
        get => bonusCoin;
        set => bonusCoin = value;
    }

    public int TotalCoin
    {
        get { return this.Coin + BonusCoin; }
    }

    private float debriTime = DEFAULT_DEBRI_TIME;
    public float DebriTime
    {
        get { return debriTime; }
    }

    private float meteoTime = 10;
    public float MeteoTime
    {
        get { return meteoTime; }
    }
    
    public int EnergyTime 
    { 
        get { return DEFAULT_ENERGY_TIME; }
    }

    private float difficultyDamageRatio;
	    
    private const float DEFAULT_DEBRI_TIME = 1;
    private const float MIN_DEBRI_TIME = 0.05f;
    private const int DEFAULT_ENERGY_TIME = 15;
    
    private int coinBornTimeByDifficult = 15;
    public int CoinTime 
    { 
        get { return coinBornTimeByDifficult; }
    }
    
    private const int COIN_PER_SCORE = 10000;
    /// <summary>
    /// Score at the last coin spawn, which GetIsBornCoinByScore compares against.
    /// </summary>
    private ulong lastCoinBornScore;
    
    #region ### OutScreen Time ###
    
    private float overScreenTime;
    private float outScreenLimit;
    public float OutScreenLimitTime
    {
        // Remaining out-of-screen time, never below 0.
        get => Mathf.Max(outScreenLimit - overScreenTime, 0);
    }
    
    public void StartCountOutScreen()
    {
        overScreenTime = 0;
    }

    public bool UpdateOutScreen()
    {
        // Each call adds the current frame's deltaTime, so the count reflects how many frames it
        // is called on.
        overScreenTime += Time.deltaTime;
        if(overScreenTime >= outScreenLimit)
            return true;

        return false;
    }
    
    #endregion

    #region ### Coin Encrypt ###

    private string coinStr = "0";
    private string scoreStr = "0";
    private string bonusCoinStr = "0";

    public void EncriptData()
    {
        // Only score, coin and bonus coin are stored; scoreF and the other fields stay in memory
        // as they are.
        scoreStr = talbelio.EncryptCode.EncryptString(score.ToString());
        coinStr = talbelio.EncryptCode.EncryptString(coin.ToString());
        bonusCoinStr = talbelio.EncryptCode.EncryptString(bonusCoin.ToString());
    }

    public void DecriptData()
    {
        // This overwrites the live counters with the values last written by EncriptData.
        score = ulong.Parse(talbelio.EncryptCode.DecryptString(scoreStr));
        coin = int.Parse(talbelio.EncryptCode.DecryptString(coinStr));
        bonusCoin = int.Parse(talbelio.EncryptCode.DecryptString(bonusCoinStr));
    }

    #endregion

    public GameData()
    {
        gameStatus = GameStatus.Init;
        score = 0;
        scoreF = 0;
        coin = 0;
        gameLv = 0;
        difficultyLv = DifficultyData.GetInitialGameLv();
        playTime = 0;
        difficultyScoreRatio =  DifficultyData.GetScoreRatio();
        difficultyDamageRatio = DifficultyData.GetDamageRatio();
        outScreenLimit = DifficultyData.GetOutScreenLimit();
        coinBornTimeByDifficult = DifficultyData.GetAutoCoinBornTime();
        lvUpTime = DifficultyData.GetGameLvUpTime();        
        // This runs last because it reads difficultyLv and difficultyScoreRatio, which are set
        // above.
        SetDifficultyAndScoreRatio();
    }

    public bool IsPlaying
    {
        get => gameStatus == GameStatus.Playing;
    }

    public bool IsReady
    {
        get => gameStatus == GameStatus.Ready;
    }

    public bool UpdateFrame(float time)
    {
        playTime += time;
        return CheckGameLv();
    }

    private bool CheckGameLv()
    {
        // Level n+1 is reached once play time passes (n+1) * lvUpTime; with lvUpTime 10, level 1
        // comes just after 10 s and level 2 after 20 s. At most one level is gained per call.
        if((gameLv + 1) * lvUpTime < playTime)
        {
            gameLv++;
            SetDifficultyAndScoreRatio();
            return true;
        }

        return false;
    }

    private void SetDifficultyAndScoreRatio()
    {
        // Debris interval by LV: up to 3 it falls 0.2 s per level (LV 2 gives 0.6); from 4 to 9 it
        // is 0.55 - 0.05 * LV (LV 6 gives 0.25); from 10 on it is 0.1 minus 0.005 per level past
        // 10, floored at 0.05 (LV 20 gives 0.05).
        if(LV > 9)
            debriTime = Mathf.Max(DEFAULT_DEBRI_TIME - 0.9f - 0.005f * (LV - 10), MIN_DEBRI_TIME);
        else if(LV > 3)
            debriTime = Mathf.Max(DEFAULT_DEBRI_TIME * 0.55f - MIN_DEBRI_TIME * LV , MIN_DEBRI_TIME);
        else
            debriTime = Mathf.Max(DEFAULT_DEBRI_TIME - DEFAULT_DEBRI_TIME * 0.2f * LV, MIN_DEBRI_TIME);

        // For example, LV 4 at a difficulty ratio of 1 gives 1 + 2.5 * 4 = 11. The meteor interval
        // drops 1 s per level from 30 and is floored at 5.
        scoreRatio = DEFAULT_SCORE_RATIO + LV_PER_SCORE_RATIO * LV * difficultyScoreRatio;
        meteoTime = Mathf.Max(5, 30 - LV * 1);
    }
    
    #region Damage and Score
    
    public void HitItem()
    {
        AddScore(10);
    }
    
    public float GetDebriDamage(float debriScale)
    {
        return debriScale * 5f * difficultyDamageRatio;
    }
    
    public void PassDebri(float debriScale)
    {
        AddScore(debriScale);
    }
    
    private void AddScore(float _score)
    {
        if(!IsPlaying)
            return;

        // For example, ratio 11 and a 0.05 gain add 0.55 to scoreF. A second such gain makes 1.1,
        // so 1 point moves to score and 0.1 stays.
        this.scoreF += _score * scoreRatio;
        if(scoreF >= 1)
        {
            int roundScore = (int)Mathf.Floor(scoreF);
            this.score += (ulong)roundScore;
            scoreF -= roundScore;
        }
    }

    #endregion

    #region ### Coin ###

    public void HitCoin()
    {
        AddCoin(1);
        HitItem();
    }
    
    public void AddCoin(int newCoin)
    {
        this.coin += newCoin;
        // The result is clamped to 0..9999, so a large negative argument stops at 0.
        if(coin < 0)
            coin = 0;
        else if(coin > 9999)
            coin = 9999;
    }

    public bool GetIsBornCoinByScore()
    {
        // This measures from the score at the last spawn, not from multiples of 10000: with last 0
        // and score 10350 it returns true, and the next spawn then needs 20350.
        if(lastCoinBornScore + COIN_PER_SCORE <= score)
        {
            lastCoinBornScore = score;
            return true;
        }
        else
            return false;
    }


    #endregion
}
