/*
 * Starts sessions at launch or straight at the portal and checks the splash timing, the rocket
 * grid and info pane, unlocking, store and ad answers, difficulty, settings, the daily bonus,
 * review prompts and outside links. Session.Run returns what the run printed, so sounds, ads,
 * store, share and URL calls are checked as printed lines. A save is checked for persistence by
 * starting a new Session on the same DataDir and waiting out the splash, or by resetting Player
 * and pointing persistentDataPath back at it. Static switches such as AppStore.PaysForTest and
 * Advertisement.HasFill decide the store's and the ad network's answer for a single test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start and the portal, typed as a player would.
/// </summary>
public class PortalTests
{
    [Fact]
    public void SplashFillsTheScreenThenThePortalOpens()
    {
        var s = new Session();
        Assert.Equal("Init", Session.Scene);
        Assert.Equal(new Vector2(1920, 1920), Session.Active("Splash").GetComponent<RectTransform>().sizeDelta);
        // The scene is still Init at 2.9 s and Portal by 3.1 s, which is why later sessions wait
        // 3.1 s before using the portal.
        s.Run("wait 2.9");
        Assert.Equal("Init", Session.Scene);
        s.Run("wait 0.2");
        Assert.Equal("Portal", Session.Scene);
    }

    [Fact]
    public void GridShowsEachRocketByItsState()
    {
        Session.AtPortal(() =>
        {
            DataManager.AddCoin(600);
            DataManager.UnlockRocket(3, true);
            DataManager.SetSelectedRocketId(3);
        });
        Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<RocketFrame>().Length);
        Assert.Equal("600", Session.Text("CoinText"));
        // The selected rocket's frame is the lighter blue; unlocked but unselected rockets get the
        // darker one.
        Assert.Equal(new Color(0f, 0.5f, 0.75f), Session.Child(Frame(3), "Frame").GetComponent<Image>().color);
        Assert.Equal(new Color(0f, 0.3f, 0.5f), Session.Child(Frame(0), "Frame").GetComponent<Image>().color);
        // With 600 coins, rocket 1 (500 coins in the unlock test) shows the Unlockable badge and
        // rocket 2 does not.
        Assert.True(Session.Child(Frame(1), "Unlockable").gameObject.activeSelf);
        Assert.False(Session.Child(Frame(2), "Unlockable").gameObject.activeSelf);
        // Twelve rockets minus the two unlocked, 0 and 3, leave 10 models tinted gray.
        Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => r.material.color == Color.gray));
    }

    private static Transform Frame(int id)
    {
        // A frame's name carries its rocket id after "RocketFrame:".
        return Session.Active("RocketFrame:" + id).transform;
    }

    [Fact]
    public void RocketInfoShowsTheRocketAndItsButtons()
    {
        var s = Session.AtPortal();
        // Opening a frame prints exactly one click sound.
        Assert.Single(s.Run("click RocketFrame:0").Split('\n'), l => l == "[Audio] play Click");
        s.Run("wait 0.1");
        Assert.Equal("Starter", Session.Text("RocketName"));
        Assert.Equal("100", Session.Text("Energy"));
        Assert.Equal("Wide Shot", Session.Text("Weapon"));
        Assert.NotNull(Session.Active("Selected"));
        Assert.Null(Session.Active("Buy"));
        Assert.Null(Session.Active("Ad"));

        // A locked rocket shows its price with Buy and Ad, and no Select.
        s.Run("click Close", "click RocketFrame:5");
        Assert.Equal("Hornet", Session.Text("RocketName"));
        Assert.Contains("3,000", Session.Text("UnlockPrice"));
        Assert.NotNull(Session.Active("Buy"));
        Assert.NotNull(Session.Active("Ad"));
        Assert.Null(Session.Active("Select"));
        s.Run("click Close");
        Assert.Null(Session.Active("RocketInfoPane"));
    }

    [Fact]
    public void SelectStoresTheRocketAndPlaysWithIt()
    {
        var s = Session.AtPortal(() => DataManager.UnlockRocket(3, true));
        // Select stores the id and goes straight to the game with that rocket's weapon.
        s.Run("click RocketFrame:3", "click Select", "wait 0.1");
        Assert.Equal("Game", Session.Scene);
        Assert.Equal(3, DataManager.GetSelectedRocketId());
        Assert.IsType<AutoEnergy>(Session.Find<Rocket>().GetComponent<Weapon>());
    }

    [Fact]
    public void UnlockSpendsCoinsOrOpensTheRewardPane()
    {
        var s = Session.AtPortal(() => DataManager.AddCoin(600));
        // Unlocking rocket 1 takes 500 of 600 coins, shows Select and recolors the frame as
        // unlocked.
        s.Run("click RocketFrame:1", "click Unlock");
        Assert.Equal(100, DataManager.Coin);
        Assert.NotNull(Session.Active("Select"));
        Assert.Equal(new Color(0f, 0.3f, 0.5f), Session.Child(Frame(1), "Frame").GetComponent<Image>().color);
        // Clears what Player holds and points back at the same save directory, so IsUnlockRocket
        // reads what the unlock wrote.
        Player.Reset();
        Application.persistentDataPath = s.DataDir;
        Assert.True(DataManager.IsUnlockRocket(1));

        // With 100 coins rocket 2 can't be bought: the reward pane opens instead, coins stay put,
        // and Ad is hidden until the pane closes.
        s = Session.AtPortal(() => DataManager.AddCoin(100));
        s.Run("click RocketFrame:2", "click Unlock");
        Assert.NotNull(Session.Active("ToRewardPane"));
        Assert.Null(Session.Active("Ad"));
        Assert.Equal(100, DataManager.Coin);
        Assert.False(DataManager.IsUnlockRocket(2));
        s.Run("click Close");
        Assert.Null(Session.Active("ToRewardPane"));
        Assert.NotNull(Session.Active("Ad"));
    }

    [Fact]
    public void StoreRefusesAndNothingChanges()
    {
        var s = Session.AtPortal();
        s.Run("click RocketFrame:1", "click Buy");
        Assert.NotNull(Session.Active("ConnectingPop"));
        // Each store request answers after about a second; with PaysForTest unset, the purchase
        // and NoAds are refused and Restore finds nothing.
        var printed = s.Run("wait 1.1", "click NoAds", "wait 1.1", "click Setting", "click Restore", "wait 1.1");
        Assert.Null(Session.Active("ConnectingPop"));
        Assert.Contains("purchase rocket_01: refused", printed);
        Assert.Contains("noads: refused", printed);
        Assert.Contains("restore: nothing", printed);
        Assert.False(DataManager.IsUnlockRocket(1));
        Assert.False(DataManager.IsNoAds);
    }

    [Fact]
    public void PaidAnswerUnlocksTheRocketAndStopsInterstitials()
    {
        // Consent is given beforehand, so interstitials are ready until NoAds is bought.
        var s = Session.AtPortal(() => DataManager.AcceptGdpr());
        AppStore.PaysForTest = true;
        Assert.True(AdManager.IsReadyInterstitialMovie);
        s.Run("click RocketFrame:1", "click Buy", "wait 1.1");
        Assert.True(DataManager.IsUnlockRocket(1));
        Assert.NotNull(Session.Active("Select"));
        s.Run("click Close", "click NoAds", "wait 1.1");
        Assert.True(DataManager.IsNoAds);
        Assert.False(AdManager.IsReadyInterstitialMovie);
    }

    [Fact]
    public void PortalMovieAsksConsentThenRewards()
    {
        var s = Session.AtPortal();
        // Without consent the movie first asks for it; accepting starts ads, and the counter reads
        // 400 once a second has passed.
        s.Run("click Movie");
        Assert.NotNull(Session.Active("GdprPop"));
        Assert.Equal(0, DataManager.Coin);
        var printed = s.Run("click Accept", "wait 1.1");
        Assert.Contains("[Ads] initialize", printed);
        Assert.Null(Session.Active("GdprPop"));
        Assert.Equal("400", Session.Text("CoinText"));

        // The second movie's 100 coins are saved at once while the counter climbs, reaching 500
        // about 1.1 s after the click.
        printed = s.Run("click Movie", "wait 0.5");
        Assert.Contains("[Ads] show", printed);
        Assert.Equal(500, DataManager.Coin);
        Assert.NotEqual("500", Session.Text("CoinText"));
        s.Run("wait 0.6");
        Assert.Equal("500", Session.Text("CoinText"));
    }

    [Fact]
    public void NoAdReadyShowsTheToast()
    {
        var s = Session.AtPortal(() => DataManager.AcceptGdpr());
        // With no ad to fill, the movie button shows a toast that is gone within 2 s and pays
        // nothing.
        UnityEngine.Advertisements.Advertisement.HasFill = false;
        s.Run("click Movie");
        Assert.NotNull(Session.Active("NotReadyMoviePop"));
        Assert.Equal(0, DataManager.Coin);
        s.Run("wait 2");
        Assert.Null(Session.Active("NotReadyMoviePop"));
    }

    [Fact]
    public void DifficultyStepsStopAtTheEnds()
    {
        var s = Session.AtPortal(() => DataManager.SetScoreReturnIsBest(Difficulty.Hard, 1234));
        s.Run("click Easier");
        Assert.Equal(Difficulty.Easy, DifficultyData.SelectedDifficulty);
        s.Run("click Harder", "click Harder");
        // The best-score text shows the difficulty and, on the next line, that difficulty's best.
        Assert.Equal("Hard\nBEST 1,234", Session.Text("BestScore"));
        // Two more steps from Hard reach Deadly, the last of the five difficulties.
        s.Run("click Harder", "click Harder");
        Assert.Equal(Difficulty.Deadly, DifficultyData.SelectedDifficulty);
        Assert.StartsWith("Deadly", Session.Text("BestScore"));
    }

    [Fact]
    public void SettingsToggleShowAndAreKept()
    {
        var s = Session.AtPortal();
        s.Run("click Setting", "click SE", "click Vibe");
        Assert.Equal(0.6f, Session.Active("SeIcon").GetComponent<Image>().fillAmount);
        Assert.Null(Session.Active("VibeIcon"));
        // With SE off, closing and reopening settings prints no sound line.
        Assert.DoesNotContain("[Audio]", s.Run("click Close", "click Setting"));
        Assert.Contains("[OpenURL] " + talbelio.ReviewManager.STORE_URL, s.Run("click Rate"));

        // A new session on the same DataDir shows both settings as they were left.
        new Session(null, s.DataDir).Run("wait 3.1", "click Setting");
        Assert.Equal(0.6f, Session.Active("SeIcon").GetComponent<Image>().fillAmount);
        Assert.Null(Session.Active("VibeIcon"));
        s.Run("click SE");
        Assert.Equal(1f, Session.Active("SeIcon").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void DailyBonusMarksTheDaysAndAsksReviewOnDaySix()
    {
        var s = new Session(() =>
        {
            // Five days taken and the last one yesterday, so today is day six.
            PlayerPrefs.SetInt("LoginBonusCount", 5);
            PlayerPrefs.SetString("LoginBonusLastDay", DateTime.Today.AddDays(-1).ToString("yyyyMMdd"));
        });
        s.Run("wait 3.1");
        Assert.NotNull(Session.Active("DailyBonusPop"));
        Assert.NotNull(Session.Active("Check5"));
        Assert.Null(Session.Active("Check6"));
        Assert.True(Session.Active("Day6").GetComponent<Image>().enabled);
        Assert.False(Session.Active("Day5").GetComponent<Image>().enabled);

        // Day six pays 400 coins and raises ReviewPop.
        s.Run("click Accept", "wait 1.1");
        Assert.Equal(400, DataManager.Coin);
        Assert.Equal("400", Session.Text("CoinText"));
        Assert.NotNull(Session.Active("ReviewPop"));
        s.Run("click Close");
        Assert.Null(Session.Active("ReviewPop"));

        // The bonus for today is taken, so a later launch on the same day shows no pop.
        new Session(null, s.DataDir).Run("wait 3.1");
        Assert.Null(Session.Active("DailyBonusPop"));
    }

    [Fact]
    public void NineUnlockedRocketsAskForAReviewOnce()
    {
        var s = Session.AtPortal(() =>
        {
            // Rockets 2 to 8 plus the free rocket 0 make eight unlocked; unlocking rocket 1 for
            // 500 of 600 coins makes nine and raises ReviewPop.
            for (int id = 2; id <= 8; id++)
                DataManager.UnlockRocket(id, true);
            DataManager.AddCoin(600);
        });
        Assert.Null(Session.Active("ReviewPop"));
        s.Run("click RocketFrame:1", "click Unlock");
        Assert.NotNull(Session.Active("ReviewPop"));
        // Accepting opens the store page and takes coins from 100 to 200; a later launch doesn't
        // ask again.
        var printed = s.Run("click Accept");
        Assert.Equal(200, DataManager.Coin);
        Assert.Contains("[OpenURL] " + talbelio.ReviewManager.STORE_URL, printed);
        Assert.Null(Session.Active("ReviewPop"));

        new Session(null, s.DataDir).Run("wait 3.1");
        Assert.Null(Session.Active("ReviewPop"));
    }

    [Fact]
    public void ShareRankingAndPrivacyReachTheirServices()
    {
        var s = Session.AtPortal();
        var printed = s.Run("click Share", "click Ranking", "click Privacy");
        // Carriage returns are dropped so the printed share line compares the same on any
        // platform.
        Assert.Contains("[Share] " + LanguageManager.GetShareMassage() + " | " + talbelio.ReviewManager.STORE_URL + " | \n", printed.Replace("\r", ""));
        Assert.Contains("[Social] show leaderboard", printed);
        Assert.Contains("[OpenURL] https://www.publisher.example/privacy_policy", printed);
    }

    [Fact]
    public void TapBurstsWhereTouchedAndDebugCoinAddsCoins()
    {
        var s = Session.AtPortal();
        // A tap maps to world space: 810 / 1080 × 22.5 - 11.25 = 5.625 across and 1440 / 1920 × 40
        // - 20 = 10 up, with the burst at z 2.
        s.Run("tap 810 1440");
        var fx = Session.Active("TapFx(Clone)");
        Assert.Equal(new Vector3(5.625f, 10f, 2f), fx.transform.position);
        Assert.Equal(0.6f, fx.GetComponent<ParticleSystem>().main.startSize.constant);
        // DebugCoin adds 1000, shown as 1,000.
        s.Run("click DebugCoin");
        Assert.Equal(1000, DataManager.Coin);
        Assert.Equal("1,000", Session.Text("CoinText"));
    }
}
