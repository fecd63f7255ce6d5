/*
 * Singleton MonoBehaviour that shows and hides the game's popups: GDPR consent, a fading not-ready
 * notice, an IAP connecting spinner, daily bonus, review request and first-play present. Static
 * Show methods reach the scene instance, and public instance handlers run from the popup buttons
 * grant coins, save and close. The GDPR, bonus, review and present accept handlers all invoke the
 * one acceptCallback set through SetAcceptCallback. Update animates only the connecting spinner,
 * and only while isConnecting is true.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using talbelio;

public class PopUpManager : SingletonMonoBehaviour<PopUpManager>
{
    [SerializeField] private GameObject gdprPop;
    /// <summary>
    /// Shared by the GDPR, bonus, review and present accept handlers, so a caller should set it
    /// just before showing its popup.
    /// </summary>
    private Action acceptCallback;

    [SerializeField] private GameObject notReadyMovie;
    private CanvasGroup nrmGroup;
    private bool isShowNrm;

    [SerializeField] private GameObject connectingIAP;
    private bool isConnecting;
    [SerializeField] private Image connectRing;
    private float connectingTime;
    private float totalConnectingTime;

    [SerializeField] private DailyBonusPopUp dailyBonusPop;

    [SerializeField] private GameObject reviewPop;

    [SerializeField] private GameObject firstPlayPop;


    private void Start()
    {
        // Cached here because the fade coroutine reads nrmGroup on every step.
        nrmGroup = notReadyMovie.GetComponent<CanvasGroup>();
        isShowNrm = false;
    }

    public static void SetAcceptCallback(Action callback)
    {
        // Nulling first makes this a replacement rather than an addition, so one accept fires only
        // the latest callback.
        Instance.acceptCallback = null;
        Instance.acceptCallback += callback;
    }

    /// <summary>
    /// GDPR描画処理
    /// </summary>
    public static void ShowGdpr()
    {
        // Once consent is recorded, the popup never reappears.
        if (DataManager.IsGdpr)
        {
            return;
        }
        Instance.gdprPop.SetActive(true);
        AnalyticsManager.LogEvent("show_gdpr_pop");
    }

    public void OnCloseGDPR()
    {
        AudioManager.Click();
        gdprPop.SetActive(false);
    }

    public void OnAcceptGDPR()
    {
        // Consent and the 400 coins are recorded before the callback runs, so the callback sees
        // the new balance; ads start only after consent.
        DataManager.AcceptGdpr();
        DataManager.AddCoin(400);
        if (Instance.acceptCallback != null)
        {
            Instance.acceptCallback();
        }
        AdManager.Initialize();
        DataManager.Save();
        OnCloseGDPR();
        AnalyticsManager.LogEvent("accept_gdpr_pop");
    }

    public static void ShowNotReadyMovie()
    {
        // The coroutine sets isShowNrm before its first yield, so a second call in the same frame
        // is already blocked.
        if (!Instance.isShowNrm)
        {
            Instance.StartCoroutine("ShowNrmPop");
        }
    }
    IEnumerator ShowNrmPop()
    {
        isShowNrm = true;
        notReadyMovie.SetActive(isShowNrm);
        nrmGroup.alpha = 0;
        // Alpha rises by 0.1 each frame, about ten frames to opaque, then holds for one second and
        // falls the same way.
        while (nrmGroup.alpha < 1f)
        {
            nrmGroup.alpha += 0.1f;
            yield return null;
        }
        yield return new WaitForSeconds(1.0f);
        while (nrmGroup.alpha > 0f)
        {
            nrmGroup.alpha -= 0.1f;
            yield return null;
        }
        nrmGroup.alpha = 0;
        isShowNrm = false;
        notReadyMovie.SetActive(isShowNrm);
    }

    public static void SetActiveConnectingIAP(bool isShow)
    {
        Instance.connectingIAP.SetActive(isShow);
        Instance.isConnecting = isShow;
        // Both timers restart, so every show gets a fresh sweep and a full 3 s timeout.
        Instance.connectingTime = 0f;
        Instance.totalConnectingTime = 0f;
    }

    private void Update()
    {
        if (!isConnecting)
        {
            return;
        }
        connectingTime += Time.deltaTime;
        totalConnectingTime += Time.deltaTime;
        // The ring fills over 0.5 s: at 0.25 s the fill is 0.5, and it restarts from empty once
        // 0.5 s is reached.
        connectRing.fillAmount = connectingTime * 2f;
        if (connectingTime >= 0.5f)
        {
            connectingTime = 0f;
        }
        // Hides the spinner on its own after 3 s, even if no result arrives.
        if (totalConnectingTime > 3.0f)
        {
            SetActiveConnectingIAP(false);
        }
    }

    public static void ShowDailyBonus()
    {
        Instance.dailyBonusPop.Show();
    }

    public void OnAcceptBonus()
    {
        AudioManager.Click();
        LoginBonusManager.AcceptBonus();
        Instance.dailyBonusPop.Hide();
        if (Instance.acceptCallback != null)
        {
            Instance.acceptCallback();
        }
        NotificationManager.InitNotification();
    }

    public static void ShowReview()
    {
        AnalyticsManager.LogEvent("review_pop");
        Instance.reviewPop.SetActive(true);
    }

    public void OnCloseReview()
    {
        AudioManager.Click();
        Instance.reviewPop.SetActive(false);
    }

    public void OnAcceptReview()
    {
        AnalyticsManager.LogEvent("accept_review_pop");
        // The 100-coin reward is saved before the store is opened.
        DataManager.AddCoin(100);
        if (Instance.acceptCallback != null)
        {
            Instance.acceptCallback();
        }
        DataManager.Save();
        OnCloseReview();
        ReviewManager.OpenStore();
    }

    public static void ShowFirstPlay()
    {
        Instance.firstPlayPop.SetActive(true);
    }

    public void OnAcceptPresent()
    {
        AnalyticsManager.LogEvent("end_first_game_play");
        DataManager.AddCoin(500);
        if (Instance.acceptCallback != null)
        {
            Instance.acceptCallback();
        }
        DataManager.Save();
        // Destroying rather than deactivating removes the present popup for the rest of the scene.
        Destroy(firstPlayPop);
    }
}
