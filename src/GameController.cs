/*
 * Runs one game session and routes events between the rocket, debris spawner, background lines,
 * effects and UI. Awake builds a fresh GameData, takes the sibling components from its own object,
 * loads the selected rocket and hands itself to the rocket and the UI. Start then refreshes the UI
 * and begins paused for a first play or playing otherwise. Update advances the data only while
 * playing, recolours debris on each even level reached and drives the spawners. Pickup and
 * collision callbacks change score, energy and attack level through GameData and the rocket, and
 * ShowResult chooses between a continue offer and the result screen.
 */
using System;
using UnityEngine;

public class GameController : MonoBehaviour {

    #region ### Define ###

    private Rocket rocket;
    private DebrisBorner debris;
    private BackLineRenderer backLine;
    private EffectBorner fx;
    
    [SerializeField] private GameUiConrtoller ui;
    [SerializeField] private GameObject bulletOrigin;
    [SerializeField] private ParticleSystem backDeburi;
    
    /// <summary>
    /// Per-session state; it is created in Awake, so each session starts from the GameData
    /// constructor's values.
    /// </summary>
    private GameData data;
    
    // Setter/Getter
    public GameObject Bullet
    {
        get { return bulletOrigin; }
    }
    
    public int RocketAttackLv
    {
        get { return rocket.AttackLv;}
    }

    public Vector3 RocketPos
    {
        get
        {
            return rocket.transform.position;
        }
    }

    public GameData Data
    {
        get
        {
            return data;
        }
    }
    #endregion
    
    #region ### Init ###
    
    private void Awake()
    {
        AnalyticsManager.LogScreen("Game", nameof(GameController));
        data = new GameData();
        debris = GetComponent<DebrisBorner>();
        backLine = GetComponent<BackLineRenderer>();
        fx = GetComponent<EffectBorner>();
        // Rocket.Update and OnCollisionEnter read gc.Data, so the rocket gets this controller
        // here, before its first frame.
        rocket = RocketManager.LoadRocket(RocketManager.SelectedRocketId).GetComponent<Rocket>();
        rocket.GameController = this;
        ui.GameController = this;
    }
    
    void Start ()
    {
        ui.UpdateScore();
        ui.UpdateCoin();
        ui.UpdateAttack(rocket.AttackLv);
        ChangeGameColor();
        
        // If the tutorial has not been seen, the session starts paused and the UI shows the
        // first-play flow; otherwise play begins at once.
        if(!DataManager.GetTutorialed())
        {
            data.gameStatus = GameStatus.Pause;
            ui.FirstPlay();
            AnalyticsManager.LogEvent("first_game_play");
        }
        else
        {
            data.gameStatus = GameStatus.Playing;
            AnalyticsManager.LogGameStart(RocketManager.SelectedRocketId);
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if(!hasFocus)
        {
            // While the app is out of focus, score and coins are held as encrypted strings; on
            // return they are parsed back over the fields. The pause button is triggered only if
            // the game was playing.
            data.EncriptData();
            if(data.IsPlaying)
                ui.OnPauseBtn();
        }
        else
        {
            data.DecriptData();
        }
    }

    private void ChangeGameColor()
    {
        // Only even levels recolour the debris: LV 4 picks colour index 2, while LV 5 returns
        // early.
        if(data.LV % 2 != 0)
            return;
        
        var changeColor = ColorPicker.GetCubeColorByGameLv(data.LV / 2);
        debris.UpdateDebriColor(changeColor);
    }
    
    #endregion
	
    #region ### Update ###
    
    // Update is called once per frame
    void Update ()
    {
        // Nothing advances while paused, asking to continue, or over.
        if(!data.IsPlaying)
            return;

        // UpdateFrame returns true on the frame the level rises, which triggers the colour check.
        var isLvUp = data.UpdateFrame(Time.deltaTime);
        if(isLvUp)
            ChangeGameColor();
        
        debris.UpdateFrame(Time.deltaTime);
        backLine.UpdateFrame(Time.deltaTime);
    }
    
    #endregion
    
    #region ### Game Event ###

    public void TouchFirst()
    {
        ui.TouchFirst();
    }

    public void Pause()
    {
        data.gameStatus = GameStatus.Pause;
        // Background particles, rocket physics and debris are all frozen; Resume undoes each step
        // in the same order.
        backDeburi.Pause();
        rocket.OnPauseGame();
        debris.Pause();
    }
    
    public void Resume()
    {
        data.gameStatus = GameStatus.Playing;
        backDeburi.Play();
        rocket.OnResumeGame();
        debris.Resume();
    }

    public void Continue()
    {
        data.gameStatus = GameStatus.Playing;
        rocket.Continue();
        // This flag makes the next ShowResult play a reward movie before the result screen.
        data.HadContinued = true;
    }

    private void GameOver()
    {
        data.gameStatus = GameStatus.GameOver;
    }
    
    public void FxDestroyRocket()
    {
        fx.DestroyRocket(rocket);
    }

    public void ShowResult()
    {
        // A continue is offered once, on the first death with a reward movie ready. After a
        // continue, the next death sets WasAskedContinue-aware branching aside and goes to the
        // movie branch; in every other case the result screen opens directly.
        if(AdManager.IsReadyRewardMovie && !data.WasAskedContinue)
        {
            data.gameStatus = GameStatus.AskContinue;
            data.WasAskedContinue = true;
            ui.Continue();
        }
        else if(data.HadContinued)
        {
            data.gameStatus = GameStatus.Result;
            AdManager.SetSceneCallBack(ui.GameOver);
            AdManager.StartRewardMovie();
        }
        else
        {
            data.gameStatus = GameStatus.Result;
            ui.GameOver();
        }
    }

    public void SaveResult()
    {
        // Pickup and bonus coins are banked before the best-score check.
        DataManager.AddCoin(data.TotalCoin);
        AnalyticsManager.LogGameResultCoin(data.TotalCoin, (long)data.Score);
        // This returns true only for a new best at the selected difficulty, which triggers the
        // best-score UI and fireworks; a best above 10000 points also shows a review prompt once.
        if(DataManager.SetScoreReturnIsBest(DifficultyData.SelectedDifficulty, data.Score))
        {
            ui.UpdateBestScore(true);
            fx.NewHighScore();
            if(!DataManager.WasReview(DataManager.Review.Score) && data.Score > 10000)
            {
                PopUpManager.ShowReview();
                DataManager.PopedReview(DataManager.Review.Score);
            }
        }
        AchievementManager.SendScore((long)data.Score);
        // A score of 0 leaves ScoreStr null.
        if(data.Score > 0)
            UiButtonListner.ScoreStr = data.Score.ToString();
        else
            UiButtonListner.ScoreStr = null;
    }

    public void AlertMeteo(Vector3 meteoPos)
    {
        ui.AlertMeteo(meteoPos);
    }

    #region ### OutScreen ###
    
    public void OutScreen(bool isRight)
    {
        // This resets the out-of-screen timer; each OutScreenUpdate call then adds frame time and
        // ends the game once the difficulty's limit is reached.
        data.StartCountOutScreen();
        ui.OutScreen(isRight);
    }

    public void OutScreenUpdate()
    {
        if(data.UpdateOutScreen())
        {
            // The status is set first, so the rocket's destroy sequence runs with IsPlaying
            // already false.
            GameOver();
            rocket.DestorySelf();
        }
        ui.UpdateOutScreen();
    }

    public void InScreen()
    {
        ui.InScreen();
    }
    
    #endregion

    #region ### Rocket Event ###

    public void HitEnergyToRocket(GameObject energy)
    {
        AudioManager.ShortVibe();
        // HitItem adds 10 points times the current score ratio before the UI reads the score.
        data.HitItem();
        rocket.RecoverEnergy();
        fx.Energy(energy, rocket.gameObject);
        ui.UpdateScore();
    }

    public void HitCoinToRocket(GameObject coin)
    {
        AudioManager.ShortVibe();
        // HitCoin adds one coin plus the 10-point item score; the coin display is refreshed later,
        // when the flying logo arrives and calls MovedCoinFx.
        data.HitCoin();
        fx.Coin(coin, rocket.gameObject);
        ui.UpdateScore();
    }

    public void MovedCoinFx()
    {
        ui.UpdateCoin();
    }

    public void MovedResultCoinFx()
    {
        ui.UpdateCoinInResultBonus();
    }

    public void HitAttackToRocket(GameObject attack)
    {
        AudioManager.ShortVibe();
        data.HitItem();
        // LvupAttack also fires a special attack at the new level before the UI shows it.
        rocket.LvupAttack();
        fx.Attack(attack, rocket.gameObject);
        ui.UpdateAttack(rocket.AttackLv);
        ui.UpdateScore();
    }

    public void EnergyCharge(float ratio)
    {
        // The refill is the given fraction of max energy, capped at max; for example, 0.5 on a max
        // of 100 adds 50.
        rocket.RecoverEnergy(ratio);
        fx.EnergyCharge(rocket.gameObject);
    }

    public void DebugAtkLvUp()
    {
        rocket.LvupAttack();
        ui.UpdateAttack(rocket.AttackLv);
    }
    
    public void HitDebriToRocket(GameObject debri)
    {
        AudioManager.Vibe();
        fx.Debri(debri);
        // Damage is the debris's vertical scale times 5 times the difficulty damage ratio; scale 2
        // at ratio 1 gives 10.
        var damage = data.GetDebriDamage(debri.transform.localScale.y);
        HitRocketWithDamage(damage);
    }

    public void HitMeteoToRocket(GameObject meteo)
    {
        AudioManager.Vibe();
        fx.Meteo(meteo);
        // Meteors deal a flat 30, without the difficulty damage ratio.
        HitRocketWithDamage(30);
    }

    public void HitMeteoToDebri(GameObject debri)
    {
        fx.Debri(debri);
    }

    private void HitRocketWithDamage(float damage)
    {
        // Hits while not playing do no damage. A hit that empties the energy both starts the
        // rocket's destroy sequence and sets game over.
        if(!data.IsPlaying)
            return;

        if(!rocket.DamageReturnIsAlive(damage))
            GameOver();
    }
    
    #endregion
    
    #region ### Object Event ###
    
    public void HitDebriToBullet(GameObject debri, GameObject bullet)
    {
        // A bullet kill scores like passed debris, by its vertical scale, and plays the same
        // burst.
        data.PassDebri(debri.transform.localScale.y);
        ui.UpdateScore();
        fx.Debri(debri);
    }
    
    public void PassItem(GameObject energy)
    {
    }

    public void PassDebri(GameObject debri)
    {
        // This check also keeps coins from spawning when not playing.
        if(!data.IsPlaying)
            return;

        data.PassDebri(debri.transform.localScale.y);
        ui.UpdateScore();
        if(data.GetIsBornCoinByScore())
            debris.BornCoin();
    }
    
    public void SetCoin(int count, int total)
    {
        // The spawned coin gets a logo effect, and the logo's arrival refreshes the result bonus
        // display.
        var coinObj = debris.SetCoin(count, total);
        fx.CoinLogFx(coinObj);
    }
    
    #endregion
    
    #endregion
}
