/*
 * Builds the portal scene in code. A tap effect and a rocket-frame template go under a holder root
 * that is never switched on here, and are handed over as tapFxOrigin and rocketFrameOrigin. The
 * PortalController goes on its own root. A canvas holds panes made by the helper methods, which
 * are then set on PortalUiController by member name. The UI controller component is created before
 * GameBtnPane and RocketInfoPane because their buttons bind its methods directly. At the end only
 * the camera, pop-ups, portal and UI roots are activated.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The portal: the rocket grid, the rocket info pane, difficulty and start, settings, and the
/// buttons around them. Positions are pixels from the screen's centre.
/// </summary>
public static class PortalScene
{
    public static void Build()
    {
        var camera = InitScene.MainCamera();
        var popUps = InitScene.PopUps();

        // Prefabs the scene instantiates, under an inactive holder so they never run themselves.
        var holder = global::Build.Root("Prefabs");
        var tapFx = global::Build.Object("TapFx", holder.transform);
        tapFx.AddComponent<ParticleSystem>();
        // Each tap effect carries a deleter with a one-second lifeTime.
        tapFx.AddComponent<talbelio.AutoGameObjectDeleter>().lifeTime = 1f;

        var portal = global::Build.Root("PortalController");
        var pc = portal.AddComponent<PortalController>();
        global::Build.Set(pc, "tapFxOrigin", tapFx);

        var ui = global::Build.Root("PortalUi");
        var canvas = global::Build.Canvas(ui.transform).transform;
        // Built before PortalUiController so that the coin text is started before it is written.
        var header = global::Build.Ui("Header", canvas, 0, 860);
        var coinTx = global::Build.Text("CoinText", header.transform, "0").gameObject.AddComponent<CountDownText>();

        // Both panes sit 250 above centre. The back pane is made first, so as the earlier sibling
        // it is drawn behind the select pane.
        var backPane = global::Build.Ui("RocketSelectBackPane", canvas, 0, 250);
        var selectPane = global::Build.Ui("RocketSelectPane", canvas, 0, 250);
        // The frame template goes under the inactive holder, not the canvas, and is handed to the
        // UI controller as rocketFrameOrigin.
        var frame = RocketFrame(holder.transform);

        var controller = global::Build.Ui("PortalUiController", canvas).AddComponent<PortalUiController>();
        var gameBtnPane = GameBtnPane(canvas, controller);
        var settingPane = SettingPane(canvas);
        var lockedMat = new Material(Shader.Find("Standard"));
        lockedMat.color = Color.gray;

        // Method groups such as controller.OnSetting bind to this controller instance now. The
        // bottom-row lambdas instead resolve UiButtonListner.Instance at click time.
        global::Build.Button("Setting", canvas, controller.OnSetting, -440, 860);
        global::Build.Button("NoAds", canvas, controller.OnBuyNoAd, 440, 860);
        // The string given to GoMovieAd tells the call sites apart: "portal" here, "rocket_info"
        // from the info pane.
        global::Build.Button("Movie", canvas, () => controller.GoMovieAd("portal"), -400, 650);
        global::Build.Button("DebugCoin", canvas, controller.DebugAddCoin, 400, 650);
        global::Build.Button("Ranking", canvas, () => SingletonMonoBehaviour<UiButtonListner>.Instance.GoRanking(), -300, -860);
        global::Build.Button("Share", canvas, () => SingletonMonoBehaviour<UiButtonListner>.Instance.GoShare(), 0, -860);
        global::Build.Button("Privacy", canvas, () => SingletonMonoBehaviour<UiButtonListner>.Instance.GoPrivacyPolicy(), 300, -860);

        // Last, so that it is drawn over the grid and its Close is found before the others.
        var infoPane = RocketInfoPane(canvas, controller);

        // All references are set only once every pane exists, and before the roots are activated
        // below.
        global::Build.Set(controller, "rocketInfoPane", infoPane);
        global::Build.Set(controller, "gameBtnPane", gameBtnPane);
        global::Build.Set(controller, "header", header);
        global::Build.Set(controller, "rocketFrameOrigin", frame);
        global::Build.Set(controller, "rocketSelectPane", selectPane);
        global::Build.Set(controller, "rocketSelectBackPane", backPane);
        global::Build.Set(controller, "pc", pc);
        global::Build.Set(controller, "coinTx", coinTx);
        global::Build.Set(controller, "unlockRocketMat", lockedMat);
        global::Build.Set(controller, "settingPane", settingPane);

        // The holder is not activated, so tapFx and the frame template stay inactive.
        camera.SetActive(true);
        popUps.SetActive(true);
        portal.SetActive(true);
        ui.SetActive(true);
    }

    /// <summary>
    /// The grid's frame: a button with the frame, the weapon icon, the unlockable mark and the back
    /// that PortalUiController moves to the back pane.
    /// </summary>
    private static GameObject RocketFrame(Transform holder)
    {
        // Built with a null action, so this button has no click listener of its own from here.
        var obj = global::Build.Button("RocketFrame", holder, null).gameObject;
        var frame = global::Build.Image("Frame", obj.transform);
        var back = global::Build.Ui("Back", obj.transform);
        // The weapon icon sits at the frame's lower right (40, -40) and the "!" mark at its upper
        // right (40, 40).
        var weaponIcon = global::Build.Image("WeaponIcon", obj.transform, 40, -40);
        var unlockable = global::Build.Text("Unlockable", obj.transform, "!", 40, 40).gameObject;
        var rocketFrame = obj.AddComponent<RocketFrame>();
        global::Build.Set(rocketFrame, "frame", frame);
        global::Build.Set(rocketFrame, "back", back);
        global::Build.Set(rocketFrame, "weaponIcon", weaponIcon);
        global::Build.Set(rocketFrame, "unlockableIcon", unlockable);
        return obj;
    }

    /// <summary>
    /// The pane starts inactive. Select, Selected, Buy and the ToRewardPane are all placed at (0,
    /// -100), so they overlap unless only one of them is active.
    /// </summary>
    private static RocketInfoPane RocketInfoPane(Transform canvas, PortalUiController controller)
    {
        var obj = global::Build.Ui("RocketInfoPane", canvas);
        var pane = obj.AddComponent<RocketInfoPane>();
        var t = obj.transform;
        global::Build.Set(pane, "rocketNameTx", global::Build.Text("RocketName", t, "", 0, 400));
        global::Build.Set(pane, "energyBar", global::Build.Image("EnergyBar", t, 0, 300));
        global::Build.Set(pane, "energyTx", global::Build.Text("Energy", t, "", 300, 300));
        global::Build.Set(pane, "weaponIcon", global::Build.Image("WeaponIcon", t, -100, 200));
        global::Build.Set(pane, "weaponTx", global::Build.Text("Weapon", t, "", 100, 200));
        global::Build.Set(pane, "selectBtn", global::Build.Button("Select", t, pane.OnSelectRocket, 0, -100).gameObject);
        // With a null action, Selected has no click listener.
        global::Build.Set(pane, "selectedBtn", global::Build.Button("Selected", t, null, 0, -100).gameObject);
        var unlock = global::Build.Button("Unlock", t, pane.OnUnlockRocket, -250, -100);
        global::Build.Set(pane, "unlockBtn", unlock.gameObject);
        // As a child of Unlock, the price text sits 60 below that button's centre and moves with
        // it.
        global::Build.Set(pane, "unlockTx", global::Build.Text("UnlockPrice", unlock.transform, "", 0, -60));
        global::Build.Set(pane, "buyBtn", global::Build.Button("Buy", t, pane.OnBuyRocket, 0, -100).gameObject);
        global::Build.Set(pane, "adBtn", global::Build.Button("Ad", t, () => controller.GoMovieAd("rocket_info"), 250, -100).gameObject);
        global::Build.Button("Close", t, pane.OnCloseRocketPane, 0, -300);

        var toReward = global::Build.Ui("ToRewardPane", t, 0, -100);
        global::Build.Text("Message", toReward.transform, "Not enough coins. A movie gives 100 coins.");
        global::Build.Button("Close", toReward.transform, pane.OnCloseToRewardPane, 0, -100);
        global::Build.Set(pane, "toRewardPane", toReward);
        // Deactivated before the pane itself, so it stays hidden when the pane is later switched
        // on. A child's own inactive state survives its parent's activation.
        toReward.SetActive(false);

        obj.SetActive(false);
        return pane;
    }

    /// <summary>
    /// Harder sits 350 right of centre and Easier 350 left. The best-score text is a child of
    /// Start, and Start reaches the game through UiButtonListner at click time.
    /// </summary>
    private static GameBtnPane GameBtnPane(Transform canvas, PortalUiController controller)
    {
        var obj = global::Build.Ui("GameBtnPane", canvas, 0, -500);
        var pane = obj.AddComponent<GameBtnPane>();
        var t = obj.transform;
        global::Build.Set(pane, "moredifficultBtn", global::Build.Button("Harder", t, controller.OnTapMoreDifficult, 350, 0).gameObject);
        global::Build.Set(pane, "easierBtn", global::Build.Button("Easier", t, controller.OnTapEasier, -350, 0).gameObject);
        var start = global::Build.Button("Start", t, () => SingletonMonoBehaviour<UiButtonListner>.Instance.GoGame());
        global::Build.Set(pane, "startBtn", start.gameObject);
        global::Build.Set(pane, "scoreTx", global::Build.Text("BestScore", start.transform, ""));
        global::Build.Set(pane, "difficultyNameTx", global::Build.Text("DifficultyName", t, "Difficulty", 0, 150));
        global::Build.Set(pane, "difficultyInfoTx", global::Build.Text("DifficultyInfo", t, "Harder runs score more", 0, -150));
        global::Build.Set(pane, "difficultyInfoNumericTx", global::Build.Text("DifficultyInfoNumeric", t, "", 0, -200));
        return pane;
    }

    /// <summary>
    /// Unlike the info pane, this pane is left active here. SE holds an image icon, while Vibe
    /// holds a text object that starts as "on" and is handed over whole as vibeObj. The Rate button
    /// is not stored.
    /// </summary>
    private static SettingPane SettingPane(Transform canvas)
    {
        var obj = global::Build.Ui("SettingPane", canvas);
        var pane = obj.AddComponent<SettingPane>();
        var t = obj.transform;
        var se = global::Build.Button("SE", t, pane.OnSE, -200, 200);
        global::Build.Set(pane, "seImg", global::Build.Image("SeIcon", se.transform));
        var vibe = global::Build.Button("Vibe", t, pane.OnVibe, 200, 200);
        global::Build.Set(pane, "vibeObj", global::Build.Text("VibeIcon", vibe.transform, "on").gameObject);
        global::Build.Button("Rate", t, pane.OnRate, 0, 0);
        global::Build.Set(pane, "restoreBtn", global::Build.Button("Restore", t, pane.OnRestore, 0, -200).gameObject);
        global::Build.Button("Close", t, pane.OnClose, 0, -400);
        return pane;
    }
}
