using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first scene: the splash, and the object kept across scenes with the app's managers. The
/// pop-ups, each hidden at first, are built in every scene that shows them.
/// </summary>
public static class InitScene
{
    public static void Build()
    {
        var camera = MainCamera();

        var splashRoot = global::Build.Root("Splash");
        var canvas = global::Build.Canvas(splashRoot.transform);
        var splash = global::Build.Image("Splash", canvas.transform);
        var init = canvas.AddComponent<InitController>();
        global::Build.Set(init, "splash", splash);

        var app = App();

        camera.SetActive(true);
        app.SetActive(true);
        splashRoot.SetActive(true);
    }

    /// <summary>
    /// Every scene's camera: orthographic, size 20, at (0, 0, -10), tagged MainCamera.
    /// </summary>
    public static GameObject MainCamera()
    {
        var obj = global::Build.Root("Main Camera");
        obj.tag = "MainCamera";
        obj.transform.position = new Vector3(0, 0, -10);
        var camera = obj.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 20;
        return obj;
    }

    /// <summary>
    /// The root kept across scenes (AppManager keeps it on waking).
    /// </summary>
    private static GameObject App()
    {
        var app = global::Build.Root("App");
        app.AddComponent<AppManager>();
        app.AddComponent<UiButtonListner>();
        app.AddComponent<AudioSource>();
        var audio = app.AddComponent<AudioManager>();
        var names = Enum.GetNames(typeof(SeData));
        var clips = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++)
            clips[i] = AudioClip.Create(names[i], 1, 1, 44100, false);
        global::Build.Set(audio, "seClips", clips);
        app.AddComponent<IapManager>();
        return app;
    }

    /// <summary>
    /// The scene's PopUpManager with its pop-ups, under an inactive root "PopUps" that the scene
    /// activates first, so that Instance is this scene's before the others start.
    /// </summary>
    public static GameObject PopUps()
    {
        var root = global::Build.Root("PopUps");
        var popUp = root.AddComponent<PopUpManager>();

        var canvas = global::Build.Canvas(root.transform);

        var gdpr = Pop("GdprPop", canvas.transform, "We use data to show ads. Do you agree?");
        global::Build.Button("Accept", gdpr.transform, popUp.OnAcceptGDPR, -200, -200);
        global::Build.Button("Close", gdpr.transform, popUp.OnCloseGDPR, 200, -200);
        global::Build.Set(popUp, "gdprPop", gdpr);

        var notReady = Pop("NotReadyMoviePop", canvas.transform, "No movie is ready. Try again later.");
        notReady.AddComponent<CanvasGroup>();
        global::Build.Set(popUp, "notReadyMovie", notReady);

        var connecting = Pop("ConnectingPop", canvas.transform, "Connecting...");
        var ring = global::Build.Image("Ring", connecting.transform, 0, -150);
        global::Build.Set(popUp, "connectingIAP", connecting);
        global::Build.Set(popUp, "connectRing", ring);

        var bonus = Pop("DailyBonusPop", canvas.transform, "Daily bonus");
        var checks = new GameObject[7];
        var frames = new Image[7];
        for (int i = 0; i < 7; i++)
        {
            float x = (i % 4) * 240 - 360;
            float y = 200 - (i / 4) * 240;
            frames[i] = global::Build.Image("Day" + (i + 1), bonus.transform, x, y);
            checks[i] = global::Build.Text("Check" + (i + 1), frames[i].transform, "taken").gameObject;
        }
        var dailyBonus = bonus.AddComponent<DailyBonusPopUp>();
        global::Build.Set(dailyBonus, "check", checks);
        global::Build.Set(dailyBonus, "waku", frames);
        global::Build.Button("Accept", bonus.transform, popUp.OnAcceptBonus, 0, -400);
        global::Build.Set(popUp, "dailyBonusPop", dailyBonus);

        var review = Pop("ReviewPop", canvas.transform, "Do you like the game? Rate it and get 100 coins.");
        global::Build.Button("Accept", review.transform, popUp.OnAcceptReview, -200, -200);
        global::Build.Button("Close", review.transform, popUp.OnCloseReview, 200, -200);
        global::Build.Set(popUp, "reviewPop", review);

        var firstPlay = Pop("FirstPlayPop", canvas.transform, "Thank you for playing! Here are 500 coins.");
        global::Build.Button("Accept", firstPlay.transform, popUp.OnAcceptPresent, 0, -200);
        global::Build.Set(popUp, "firstPlayPop", firstPlay);

        return root;
    }

    /// <summary>
    /// A hidden pop-up with its message.
    /// </summary>
    private static GameObject Pop(string name, Transform parent, string message)
    {
        var pop = global::Build.Ui(name, parent);
        global::Build.Text("Message", pop.transform, message, 0, 200);
        pop.SetActive(false);
        return pop;
    }
}
