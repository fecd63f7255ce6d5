/*
 * Drives the in-game HUD for the inherited gc: score, coin and attack-level readouts with blink
 * effects, the off-screen countdown, meteor alerts, and the pause, continue and result flows. Game
 * over runs as a coroutine that counts the bonus coins up and saves the result. It then may show
 * an interstitial or the first-play popup, and waits for the game-over pane to slide in. The
 * reward and popup paths both end in SetResultBonusCoin, which animates the saved coin total and
 * may show the unlockable-rocket appeal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUiConrtoller : GameBehaviour {

    [SerializeField]
    private GameObject header;
    [SerializeField]
    private Text scoreTx;
    [SerializeField]
    private CoinGetBlink coinBlink;
    [SerializeField]
    private CountDownText coinTx;
    [SerializeField]
    private AttackLvUpBlink attackBlink;
    [SerializeField]
    private Text attackTx;
    [SerializeField]
    private GameObject resultCoinObj;
    [SerializeField]
    private Text inGameCoinTx;
    [SerializeField]
    private Text bonusCoinTx;
    [SerializeField]
    private Text overScreenTx;
    [SerializeField]
    private GameObject pauseBtn;
    [SerializeField]
    private GamePausePane pausePane;
    [SerializeField]
    private CountRing continueRing;
    [SerializeField]
    private GameObject continuePane;
    [SerializeField]
    private GameOverPane gameOverPane;
    [SerializeField]
    private Text bestScoreTx;
    [SerializeField]
    private GameObject movieAdBtn;
    [SerializeField]
    private GameObject meteoAlertOrigin;
    [SerializeField]
    private GameObject controllerBar;
    [SerializeField]
    private GameObject unlockableAppeal;

   
    

    /// <summary>
    /// Running coin total shown during the result count-up, seeded in ShowingGameOver with saved
    /// coins plus this run's coins.
    /// </summary>
    private int resultCountUpCoin = 0;

    private bool isNewScore = false;
    private float blinkTime;

    private bool isAcceptGDPR;



	// Use this for initialization
	void Start () {
        RectTransform headerRec = header.GetComponent<RectTransform>();
        // Runs only when the safe area is shorter than the screen; the header's height delta is
        // the shortfall, so a 2436 screen with a 2358 safe area gives -78.
        if(Mathf.FloorToInt(Screen.height) != Mathf.FloorToInt(Screen.safeArea.height)) {
            headerRec.sizeDelta = new Vector2(0f, Screen.safeArea.height - Screen.height);
        }
        UpdateBestScore();

        pausePane.Disactive();

        SetPauseBtnAndAttackLvPane(true);
        continuePane.SetActive(false);
        resultCoinObj.SetActive(false);
        overScreenTx.gameObject.SetActive(false);
        unlockableAppeal.SetActive(false);

        gameOverPane.Hide();

        // Centres the off-screen text over the world origin in screen space.
        overScreenTx.transform.position = Camera.main.WorldToScreenPoint(new Vector3(0,0,0));
	}

    public void TouchFirst() {
        controllerBar.GetComponent<ControllBar>().Remove();
    }


    public void UpdateScore() {
        // N0 adds group separators and drops decimals, so 12345 shows as 12,345 in an English
        // culture.
        scoreTx.text = gc.Data.Score.ToString("N0");
    }

    public void UpdateCoin() {
        // Shows saved coins plus coins earned this run; the blink fires only once this run has
        // earned some.
        coinTx.SetIntWithFormat(gc.Data.Coin + DataManager.Coin);
        if(gc.Data.Coin != 0){
            coinBlink.Blink();
        }
    }

    public void UpdateCoinInResultBonus() {
        // Each call adds one coin to the total and blinks.
        resultCountUpCoin++;
        coinTx.SetIntWithFormat(resultCountUpCoin);

        coinBlink.Blink();
    }

        
    public void UpdateAttack(int attackLv) {
        attackTx.text = attackLv.ToString("N0");
        attackBlink.Blink();
    }


    public void AlertMeteo(Vector3 meteoPos) {
        // The alert becomes a child of this object at sibling index 0, so it draws behind the
        // other HUD elements; it is placed at the meteor's x, 5 units above the rocket.
        GameObject alert = Instantiate(meteoAlertOrigin, transform);
        alert.transform.SetSiblingIndex(0);
        alert.transform.position = Camera.main.WorldToScreenPoint(new Vector3(meteoPos.x, gc.RocketPos.y + 5f, 0));
    }


    public void OutScreen(bool isRight) {
        overScreenTx.gameObject.SetActive(true);
        // The alignment also records which side the rocket left from, and UpdateOutScreen reads it
        // back to choose the arrow.
        overScreenTx.alignment = isRight ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
        UpdateOutScreen();
    }

    public void UpdateOutScreen() {
        // F2 gives two decimals; for example, 1.5 seconds past the right edge shows "1.50 >>".
        string limitTx = gc.Data.OutScreenLimitTime.ToString("F2");
        if (overScreenTx.alignment == TextAnchor.MiddleRight) {
            limitTx += " >>";
        }
        else {
            limitTx = "<< " + limitTx;
        }
        overScreenTx.text = limitTx;
    }

    public void InScreen() {
        overScreenTx.gameObject.SetActive(false);
    }



    public void Continue() {
        continuePane.SetActive(true);
        SetPauseBtnAndAttackLvPane(false);
        // When the continue ring runs out, NotContinue is called and the game moves on to the
        // result.
        continueRing.SetCallBack(NotContinue);
    }

    public void GameOver() {
        StartCoroutine("ShowingGameOver");
        SetPauseBtnAndAttackLvPane(false);   
    }

    private IEnumerator ShowingGameOver() {
        yield return null;
        // The bonus is fixed before counting, so the loop and gc.SetCoin share one target.
        int bonusCoin = DifficultyData.GetBonusCoinByDifficulty(gc.Data.Score);
        gc.Data.BonusCoin = bonusCoin;
        int count = bonusCoin;
        resultCoinObj.SetActive(true);

        inGameCoinTx.text = gc.Data.Coin.ToString();
        bonusCoinTx.text = "0";

        yield return new WaitForSeconds(0.2f);


        //Count Up
        resultCountUpCoin = gc.Data.Coin + DataManager.Coin;
        // Each pass reveals one more bonus coin every 0.2 seconds, so a bonus of 3 shows 1, 2, 3
        // over 0.6 seconds; a bonus of zero or less skips the loop.
        while (count > 0) {
            count--;
            int coinNum = bonusCoin - count;
            bonusCoinTx.text = coinNum.ToString("N0");
            gc.SetCoin(bonusCoin - count, bonusCoin);
            AudioManager.ShortVibe();
            AudioManager.Se(SeData.HitItem);
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(1f);

        // Saving happens only after the count-up and a one-second pause.
        gc.SaveResult();



        yield return null;
        // Players who finished the tutorial get an interstitial about half the time when one is
        // ready; a first-time player instead ends the tutorial and sees the first-play popup,
        // whose accept callback animates the coin total.
        if (UnityEngine.Random.value > 0.5f && AdManager.IsReadyInterstitialMovie && DataManager.GetTutorialed()) {
            AdManager.StartInterstitial("game_result");
        } else if (!DataManager.GetTutorialed()) {
            DataManager.EndTutorial();
            PopUpManager.SetAcceptCallback(SetResultBonusCoin);
            PopUpManager.ShowFirstPlay();
        }

        // Waits for the pane's capture and slide-in to finish before the unlock appeal can appear.
        yield return StartCoroutine(gameOverPane.Showing());

        ShowUnlockableAppeal();
    }

    private void ShowUnlockableAppeal() {
        if (RocketManager.IsUnlockRocketsExist()) {
            unlockableAppeal.SetActive(true);
        }
    }

    /// <summary>
    /// Passing true resets the timer and starts the half-second best-score blink in Update;
    /// isNewScore is never set back to false.
    /// </summary>
    public void UpdateBestScore(bool isNew = false) {
        bestScoreTx.text = LanguageManager.GetBestScoreForStartBtn();

        if (isNew) {
            blinkTime = 0;
            isNewScore = true;
        }
    }


    void Update() {
        if (!isNewScore) {
            return;
        }
        blinkTime += Time.deltaTime;
        if (blinkTime >= 0.5f) {
            blinkTime = 0;
            if (bestScoreTx.gameObject.activeSelf) {
                bestScoreTx.gameObject.SetActive(false);
            }
            else {
                bestScoreTx.gameObject.SetActive(true);
            }
        }

    }


    public void FirstPlay() {
        // Pauses as the pause button would, then switches the pane into its tutorial countdown.
        OnPauseBtn();
        pausePane.Tutorial();
        SetPauseBtnAndAttackLvPane(false);
    }

    public void OnPauseBtn() {
        gc.Pause();
        pausePane.Active();
        SetPauseBtnAndAttackLvPane(false);

        AudioManager.Click();
    }

    public void OnResumeBtn() {
        gc.Resume();
        pausePane.Disactive();
        SetPauseBtnAndAttackLvPane(true);

        AudioManager.Click();
    }

    public void OnBackFromPause() {
        // Banks this run's coins before leaving for the portal; an interstitial follows whenever
        // one is ready.
        DataManager.AddCoin(gc.Data.Coin);
        SingletonMonoBehaviour<UiButtonListner>.Instance.GoPortal();
        if (AdManager.IsReadyInterstitialMovie) {
            AdManager.StartInterstitial("game_stop");
        }
    }

    public void OnContinue() {
        AnalyticsManager.LogCallRewardMovie("game_continue");
        gc.Continue();

        continuePane.SetActive(false);
        SetPauseBtnAndAttackLvPane(true);

        AudioManager.Click();
    }

    public void NotContinue() {
        continuePane.SetActive(false);
        // Reached when the continue ring runs out.
        gc.ShowResult();
    }

    public void GoMovieAd() {
        AudioManager.Click();
        AnalyticsManager.LogCallRewardMovie("game_result");
        // Both callbacks are registered before the movie starts; either one hides the movie button
        // and refreshes the coin display.
        PopUpManager.SetAcceptCallback(GetAcceptGdpr);
        AdManager.SetSceneCallBack(GetCoinReward);
        AdManager.StartRewardMovie();
    }



    public void GetCoinReward() {
        // Adds 100 saved coins before SetResultBonusCoin animates the display to the new total.
        DataManager.AddCoin(100);
        movieAdBtn.SetActive(false);
        SetResultBonusCoin();
    }

    public void GetAcceptGdpr() {
        // Same result as the reward path, but without the 100 coins.
        isAcceptGDPR = true;
        movieAdBtn.SetActive(false);
        SetResultBonusCoin();
    }


    public void SetResultBonusCoin() {
        // Animates from whatever the coin text shows to the saved total.
        coinTx.AnimationCoin(DataManager.Coin);

        ShowUnlockableAppeal();
    }

    private void SetPauseBtnAndAttackLvPane(bool isShowPauseBtn) {
        // The two are set opposite: showing the pause button hides the attack-level display, and
        // hiding it shows that display.
        pauseBtn.SetActive(isShowPauseBtn);
        attackBlink.SetActive(!isShowPauseBtn);
    }

}
