/*
 * Assembles the Game scene in code. It creates the roots, adds the components and hands each one
 * its objects and prefab sources through Build.Set, using the member names as the target component
 * spells them. Only after all of that does it switch the roots on. BuildUi returns the UI
 * controller before any GameController exists, so the debug button reaches the controller through
 * a captured variable that is filled in later. Ring makes the countdown ring that both the pause
 * pane and the continue pane use. Build reads the static Prefabs fields, so Prefabs.Build must
 * already have run, or every origin handed over here is null.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the Game scene holds: the camera, the pop-ups, the run's controller with its spawners, the
/// back debris, the game UI and the 2D contact check. The UI is built first so its Start runs
/// before the controller's (the controller's Start writes into the UI and opens the first-play
/// pause).
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The order is camera and pop-ups, then the UI, then the game objects, then the test pair. The
    /// roots are switched on only by the SetActive calls at the end, after all wiring is done.
    /// </summary>
    public static void Build()
    {
        var cameraRoot = InitScene.MainCamera();
        var popUps = InitScene.PopUps();

        // Declared null before BuildUi so that the DebugAtk lambda captures the variable, not its
        // value. The lambda reads gc only when the button is clicked, and by then
        // AddComponent<GameController> below has filled it.
        GameController gc = null;
        var uiRoot = global::Build.Root("UI");
        var ui = BuildUi(uiRoot.transform, () => gc.DebugAtkLvUp());

        var gameRoot = global::Build.Root("Game");
        // Background particles placed at (0, 20) under the game root, handed to the controller
        // under the member name backDeburi, spelled as it stands.
        var backDebri = global::Build.Object("BackDebri", gameRoot.transform, 0, 20).AddComponent<ParticleSystem>();
        var controller = global::Build.Object("GameController", gameRoot.transform);
        gc = controller.AddComponent<GameController>();
        // The controller gets the UI controller built above, the bullet prefab read from Prefabs
        // now, and the background particle system.
        global::Build.Set(gc, "ui", ui);
        global::Build.Set(gc, "bulletOrigin", Prefabs.Bullet);
        global::Build.Set(gc, "backDeburi", backDebri);

        // The debris spawner, the effect spawner and the back-line renderer all sit on the
        // controller's own GameObject, so they are enabled and disabled together with it. Each
        // gets its source prefabs from the static Prefabs fields as they are at this moment.
        var debris = controller.AddComponent<DebrisBorner>();
        global::Build.Set(debris, "debriOrigin", Prefabs.Debri);
        global::Build.Set(debris, "meteoOrigin", Prefabs.Meteo);
        global::Build.Set(debris, "coinOrigin", Prefabs.Coin);
        global::Build.Set(debris, "eneryOrigin", Prefabs.Energy);
        global::Build.Set(debris, "attackOrigin", Prefabs.Attack);

        var fx = controller.AddComponent<EffectBorner>();
        global::Build.Set(fx, "rocketExplosionOrigin", Prefabs.RocketExplosion);
        global::Build.Set(fx, "HitDebriOrigin", Prefabs.HitDebri);
        global::Build.Set(fx, "energyGetOrigin", Prefabs.EnergyGet);
        global::Build.Set(fx, "energyLogoOrigin", Prefabs.EnergyLogo);
        global::Build.Set(fx, "coinGetOrigin", Prefabs.CoinGet);
        global::Build.Set(fx, "coinLogoOrigin", Prefabs.CoinLogo);
        global::Build.Set(fx, "attackGetOrigin", Prefabs.AttackGet);
        global::Build.Set(fx, "attackLogoOrigin", Prefabs.AttackLogo);
        global::Build.Set(fx, "energyChargeOrigin", Prefabs.EnergyCharge);
        global::Build.Set(fx, "fireWorksOrigin", Prefabs.FireWorks);

        var backLine = controller.AddComponent<BackLineRenderer>();
        global::Build.Set(backLine, "lineOrigin", Prefabs.BackLine);

        // TestController's object and a second box overlapping it: one 2D contact at the start.
        var testRoot = global::Build.Root("Test");
        var tester = global::Build.Object("TestController", testRoot.transform, 0, -40);
        tester.AddComponent<TestController>();
        tester.AddComponent<BoxCollider2D>();
        // The Rigidbody2D is required: Unity reports a 2D contact only when at least one of the
        // two colliders has a Rigidbody2D, and TestBlock has none.
        tester.AddComponent<Rigidbody2D>();
        // Same height as the tester, 0.5 to its right. With Unity's default 1 by 1 box colliders,
        // boxes centred at x 0 and x 0.5 overlap by half a unit.
        global::Build.Object("TestBlock", testRoot.transform, 0.5f, -40).AddComponent<BoxCollider2D>();

        // The roots wake in this order, so the UI root's components are enabled before the game
        // root's, and the test pair comes last.
        cameraRoot.SetActive(true);
        popUps.SetActive(true);
        uiRoot.SetActive(true);
        gameRoot.SetActive(true);
        testRoot.SetActive(true);
    }

    /// <summary>
    /// Builds a canvas under parent and returns its GameUiConrtoller with every pane and text set
    /// on it. debugAtk becomes the DebugAtk button's action, which is how this method stays free of
    /// any GameController reference.
    /// </summary>
    private static GameUiConrtoller BuildUi(Transform parent, UnityEngine.Events.UnityAction debugAtk)
    {
        var canvas = global::Build.Canvas(parent);
        var t = canvas.transform;
        var ui = canvas.AddComponent<GameUiConrtoller>();

        // Header: score, coins, the pause button and the attack pane in its place.
        var header = global::Build.Ui("Header", t, 0, 880);
        // The header sits 880 pixels above the canvas centre, and its children below are placed
        // relative to the header.
        global::Build.Set(ui, "header", header);
        global::Build.Set(ui, "scoreTx", global::Build.Text("Score", header.transform, "0"));

        var coinPane = global::Build.Ui("CoinPane", header.transform, 380, 0);
        var coinBlink = coinPane.AddComponent<CoinGetBlink>();
        global::Build.Set(coinBlink, "target", global::Build.Image("CoinIcon", coinPane.transform, -80, 0).gameObject);
        // CountDownText goes on the coin text's own object, placed 40 to the right of the pane
        // centre, while the coin icon sits at -80.
        var coinTx = global::Build.Text("Coin", coinPane.transform, "0", 40, 0).gameObject.AddComponent<CountDownText>();
        global::Build.Set(ui, "coinBlink", coinBlink);
        global::Build.Set(ui, "coinTx", coinTx);

        // The button lambdas call ui, which is assigned above, so it is set long before any click
        // can happen.
        var pauseBtn = global::Build.Button("Pause", header.transform, () => ui.OnPauseBtn(), -440, 0);
        global::Build.Set(ui, "pauseBtn", pauseBtn.gameObject);

        var attackBlinkObj = global::Build.Ui("AttackBlink", header.transform, -440, 0);
        var attackBlink = attackBlinkObj.AddComponent<AttackLvUpBlink>();
        var attackPane = global::Build.Image("AttackPane", attackBlinkObj.transform).gameObject;
        global::Build.Set(attackBlink, "target", attackPane);
        global::Build.Set(ui, "attackBlink", attackBlink);
        global::Build.Set(ui, "attackTx", global::Build.Text("AttackLv", attackPane.transform, "0"));

        // The run's result coins.
        var resultCoin = global::Build.Ui("ResultCoin", t, 0, 500);
        global::Build.Set(ui, "resultCoinObj", resultCoin);
        global::Build.Set(ui, "inGameCoinTx", global::Build.Text("InGameCoin", resultCoin.transform, "0", 0, 50));
        global::Build.Set(ui, "bonusCoinTx", global::Build.Text("BonusCoin", resultCoin.transform, "0", 0, -50));

        global::Build.Set(ui, "overScreenTx", global::Build.Text("OutScreen", t));
        global::Build.Set(ui, "bestScoreTx", global::Build.Text("BestScore", t, "", 0, 700));

        // Pause pane: Go, Back and the first-play countdown.
        var pausePaneObj = global::Build.Ui("PausePane", t);
        var pausePane = pausePaneObj.AddComponent<GamePausePane>();
        // Go sits at the pause pane's centre, Back 200 below it, and the ring from Ring 200 above
        // it.
        global::Build.Set(pausePane, "goBtn", global::Build.Button("Go", pausePaneObj.transform, () => ui.OnResumeBtn(), 0, 0).gameObject);
        global::Build.Set(pausePane, "backBtn", global::Build.Button("Back", pausePaneObj.transform, () => ui.OnBackFromPause(), 0, -200).gameObject);
        global::Build.Set(pausePane, "countRing", Ring(pausePaneObj.transform));
        global::Build.Set(ui, "pausePane", pausePane);

        // Continue pane.
        var continuePane = global::Build.Ui("ContinuePane", t);
        // The Continue button is not stored on ui. Only its pane and ring are, so the button shows
        // and hides with the pane.
        global::Build.Button("Continue", continuePane.transform, () => ui.OnContinue(), 0, -200);
        global::Build.Set(ui, "continueRing", Ring(continuePane.transform));
        global::Build.Set(ui, "continuePane", continuePane);

        // Game-over pane: the screenshot and the buttons hidden while it is taken.
        var gameOverObj = global::Build.Ui("GameOverPane", t);
        var gameOver = gameOverObj.AddComponent<GameOverPane>();
        var captureFrame = global::Build.Image("CaptureFrame", gameOverObj.transform, 0, 100);
        global::Build.Set(gameOver, "captureFrame", captureFrame);
        global::Build.Set(gameOver, "captureImg", global::Build.Image("Capture", captureFrame.transform));
        var buttons = global::Build.Ui("Buttons", gameOverObj.transform, 0, -500);
        // Everything placed under Buttons is handed over as hideBeforeCapturePane, so a button
        // added under bt is hidden for the screenshot too.
        global::Build.Set(gameOver, "hideBeforeCapturePane", buttons);
        var bt = buttons.transform;
        // These lambdas look up UiButtonListner.Instance at click time. The singleton therefore
        // only has to exist when a button is pressed, not while the scene is built.
        global::Build.Button("Retry", bt, () => SingletonMonoBehaviour<UiButtonListner>.Instance.GoGame(), 0, 0);
        global::Build.Button("Portal", bt, () => SingletonMonoBehaviour<UiButtonListner>.Instance.GoPortal(), -300, 0);
        global::Build.Button("Share", bt, () => SingletonMonoBehaviour<UiButtonListner>.Instance.GoShare(), 300, 0);
        global::Build.Button("Ranking", bt, () => SingletonMonoBehaviour<UiButtonListner>.Instance.GoRanking(), 300, -150);
        // Movie goes through ui.GoMovieAd rather than the listener. Its Appeal child image is the
        // target of the AdAppealBlink.
        var movie = global::Build.Button("Movie", bt, () => ui.GoMovieAd(), -300, -150).gameObject;
        global::Build.Set(movie.AddComponent<AdAppealBlink>(), "target", global::Build.Image("Appeal", movie.transform).gameObject);
        global::Build.Set(ui, "movieAdBtn", movie);
        global::Build.Set(ui, "gameOverPane", gameOver);

        global::Build.Set(ui, "meteoAlertOrigin", Prefabs.MeteoAlert);

        // The control hint: a bar with a swaying finger, faded out by the first touch.
        var bar = global::Build.Ui("ControllBar", t, 0, -800);
        ((RectTransform)bar.transform).sizeDelta = new Vector2(800, 120);
        // The bar is 800 by 120 pixels, 800 below centre. One CanvasGroup alpha covers the bar and
        // its Finger child together.
        bar.AddComponent<CanvasGroup>();
        var controllBar = bar.AddComponent<ControllBar>();
        global::Build.Set(controllBar, "finger", global::Build.Image("Finger", bar.transform).gameObject);
        global::Build.Set(ui, "controllerBar", bar);

        var unlockable = global::Build.Ui("Unlockable", t, 0, 300);
        var fade = unlockable.AddComponent<FadeUi>();
        global::Build.Set(fade, "type", FadeUi.Type.Loop);
        global::Build.Text("UnlockableText", unlockable.transform, "A rocket can be unlocked");
        global::Build.Set(ui, "unlockableAppeal", unlockable);

        // Placed at the top right, (440, 700). Its action is the lambda from Build, which calls
        // gc.DebugAtkLvUp on the GameController.
        global::Build.Button("DebugAtk", t, debugAtk, 440, 700);
        return ui;
    }

    /// <summary>
    /// The 3-2-1-0 ring: its count text and the emptying ring image.
    /// </summary>
    private static CountRing Ring(Transform parent)
    {
        // Sits 200 above the parent's centre in both the pause pane and the continue pane. The
        // count text starts at "3".
        var obj = global::Build.Ui("CountRing", parent, 0, 200);
        var ring = obj.AddComponent<CountRing>();
        global::Build.Set(ring, "ring", global::Build.Image("Ring", obj.transform));
        global::Build.Set(ring, "countTx", global::Build.Text("Count", obj.transform, "3"));
        return ring;
    }
}
