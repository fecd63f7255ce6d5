/*
 * Tests that drive a scripted Session with typed commands ("click", "wait", "touch", "drag",
 * "focus", "pause") and check scene objects, the text each Run call returns, and saved DataManager
 * values. Each test starts at the portal with its setup, starts a run and usually ends it by
 * dropping meteors on the rocket. Until steps frames until a condition holds and returns
 * everything printed meanwhile. Gc.Data, DataManager and Advertisement.HasFill are static state
 * that the tests read and set directly.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Session;

/// <summary>
/// Pause, death and continue, the result, the app in the background and the
/// 2D contact check, typed as a player would; the runs end by meteors copied onto the rocket.
/// </summary>
public class RunEndTests
{
    /// <summary>
    /// An expression-bodied property, so every access reads Session.Rocket anew rather than caching
    /// one rocket.
    /// </summary>
    private static Rocket Rocket => Session.Rocket;

    /// <summary>
    /// Drops four meteors straight above the rocket at heights +2, +5, +8 and +11 (2 + i * 3), so
    /// the rocket runs into them one after another.
    /// </summary>
    private static void Meteors()
    {
        for (int i = 0; i < 4; i++)
            Drop(Prefabs.Meteo, Rocket.transform.position.x, Rocket.transform.position.y + 2 + i * 3);
    }

    /// <summary>
    /// Runs frame by frame until done (at most 10 s) and returns what was printed.
    /// </summary>
    private static string Until(Session s, Func<bool> done)
    {
        // The condition is checked before each frame, so if it already holds nothing runs and the
        // result is empty.
        var printed = "";
        // 600 frames of 0.0167 s is about 10 s of game time; the output of every frame is
        // appended.
        for (int i = 0; i < 600 && !done(); i++)
            printed += s.Run("wait 0.0167");
        // Fails the test if the 10 s ran out before the condition held.
        Assert.True(done());
        return printed;
    }

    /// <summary>
    /// RigidBodyBehaviour.OnResumeGame gives a large debris its speed back, and GameController
    /// moves the back lines only while playing.
    /// </summary>
    [Fact]
    public void PauseFreezesTheRunGoResumesAtTheSameSpeedsBackSavesTheCoins()
    {
        var s = Session.AtPortal(() => { DataManager.EndTutorial(); DataManager.AcceptGdpr(); });
        s.Run("click Start", "wait 0.1");
        // Placed one unit above the rocket so it is collected; the pause and Back steps later
        // expect exactly one coin.
        Drop(Prefabs.Coin, Rocket.transform.position.x, Rocket.transform.position.y + 1);
        var debri = Drop(Prefabs.Debri, -9, 15, 3);
        // Takes the first line renderer above y 10 as the background line whose scrolling is
        // measured.
        var line = UnityEngine.Object.FindObjectsOfType<LineRenderer>().First(l => l.transform.position.y > 10).transform;
        float y = line.position.y;
        s.Run("wait 0.5");
        // While playing, the line must scroll down more than one unit in 0.5 s.
        Assert.True(line.position.y < y - 1);
        // Waits for a bullet to exist so that the pause can also be checked on a bullet.
        Until(s, () => Find<BulletBehaviour>() != null);
        float speed = debri.GetComponent<Rigidbody>().velocity.y;
        Assert.True(speed < -4);

        s.Run("click Pause");
        var at = debri.transform.position;
        var bullet = Find<BulletBehaviour>().transform;
        var bulletAt = bullet.position;
        y = line.position.y;
        s.Run("wait 0.5");
        Assert.Equal(at, debri.transform.position);
        Assert.Equal(bulletAt, bullet.position);
        Assert.Equal(y, line.position.y);
        Assert.True(Session.Active("BackDebri").GetComponent<ParticleSystem>().isPaused);
        Assert.True(Rocket.GetComponentInChildren<ParticleSystem>().isPaused);
        Assert.False(Gc.Data.IsPlaying);

        s.Run("click Go", "wait 0.0167");
        // Velocity is negative, so this range allows the debris to fall at the same speed or up to
        // 0.3 faster one frame after resuming.
        Assert.InRange(debri.GetComponent<Rigidbody>().velocity.y, speed - 0.3f, speed);
        Assert.True(Session.Active("BackDebri").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(1, Gc.Data.Coin);

        // Back from the pause shows an interstitial and returns to the portal, keeping the
        // collected coin in saved data.
        var printed = s.Run("click Pause", "click Back", "wait 0.1");
        Assert.Contains("[Ads] show video", printed);
        Assert.Equal("Portal", Session.Scene);
        Assert.Equal(1, DataManager.Coin);
    }

    [Fact]
    public void DeathOffersOneContinueThenTheRewardedAdThenTheResult()
    {
        var s = Session.AtPortal(() => { DataManager.EndTutorial(); DataManager.AcceptGdpr(); });
        // Dragging from x 540 to x 700 steers the rocket right, past x 3, so the reset to x 0
        // after Continue can be seen.
        s.Run("click Start", "wait 0.1", "touch 540 300", "drag 700 300", "release");
        var rocket = Rocket;
        Assert.True(rocket.transform.position.x > 3);
        Meteors();
        s.Run("wait 0.5");
        Assert.Equal(0f, Runner.RocketData(rocket).Energy);
        Assert.True(rocket.Body.transform.localScale.x > 1.5f);
        var printed = Until(s, () => Session.Active("ContinuePane") != null);
        Assert.Contains("[Screenshot] " + ScreenCaptureManager.ImagePath, printed);
        // The continue countdown starts at 3 and has dropped by one after 1.05 s.
        Assert.Equal("3", Session.Text("Count"));
        s.Run("wait 1.05");
        Assert.Equal("2", Session.Text("Count"));

        s.Run("click Continue");
        Assert.Null(Session.Active("ContinuePane"));
        Assert.True(rocket.gameObject.activeSelf && Gc.Data.IsPlaying);
        Assert.Equal(Runner.RocketData(rocket).MaxEnergy, Runner.RocketData(rocket).Energy);
        // Continue refills energy and puts the rocket back at x 0.
        Assert.Equal(0f, rocket.transform.position.x);

        s.Run("wait 1");
        Meteors();
        printed = s.Run("wait 3");
        // The second death in the same run shows no continue pane; the result follows the rewarded
        // video.
        Assert.Null(Session.Active("ContinuePane"));
        Assert.Contains("[Ads] show rewardedVideo", printed);
        Assert.NotNull(Session.Active("ResultCoin"));
    }

    [Fact]
    public void ResultCountsTheBonusSavesAndOffersPresentMovieRetryAndPortal()
    {
        var s = Session.AtPortal(() => { DataManager.AcceptGdpr(); DataManager.PopedReview(DataManager.Review.Score); });
        Advertisement.HasFill = false;
        s.Run("click Start", "wait 4.1", "click Go");
        Drop(Prefabs.Coin, Rocket.transform.position.x, Rocket.transform.position.y + 1);
        s.Run("wait 0.5");
        // Writes the score field directly so the run ends with a known score of 40000.
        Build.Set(Gc.Data, "score", 40000UL);
        Meteors();
        s.Run("wait 2.6");
        Assert.Null(Session.Active("ContinuePane"));
        // The bonus counts up one coin at a time while the saved total stays 0.
        Until(s, () => Session.Text("BonusCoin") == "1");
        Assert.Equal("1", Session.Text("InGameCoin"));
        s.Run("wait 0.2");
        Assert.Equal("2", Session.Text("BonusCoin"));
        Assert.Equal(0, DataManager.Coin);
        // Saved coins reach 3: one collected in the run plus two bonus coins.
        var printed = Until(s, () => DataManager.Coin == 3);
        Assert.Contains("[Social] report score 40000 to best_score", printed);
        Assert.Equal(40000UL, DataManager.GetBestScore(Difficulty.Easy));
        Assert.Equal("Easy\nBEST 40,000", Session.Text("BestScore"));
        Assert.NotNull(Session.Active("FireWorks(Clone)"));
        Until(s, () => Session.Active("CaptureFrame") != null);
        s.Run("wait 0.1");
        // After 0.1 s the capture frame is still sliding between x 1 and x 397; 0.2 s later it
        // rests at x 0.
        Assert.InRange(Session.Active("CaptureFrame").transform.localPosition.x, 1f, 397f);
        s.Run("wait 0.2");
        Assert.Equal(0f, Session.Active("CaptureFrame").transform.localPosition.x);
        Assert.Equal(1080, Session.Active("Capture").GetComponent<UnityEngine.UI.Image>().sprite.texture.width);
        Until(s, () => Session.Active("BestScore") == null);
        Assert.Null(Session.Active("Unlockable"));

        s.Run("click Accept");
        // Accept adds 500 coins: 3 + 500 = 503.
        Assert.Equal(503, DataManager.Coin);
        Assert.NotNull(Session.Active("Unlockable"));
        printed = s.Run("click Share");
        Assert.Contains("[Share] I scored 40000 points! " + LanguageManager.GetShareMassage(), printed);
        Assert.Contains(" | " + ScreenCaptureManager.ImagePath, printed);
        Advertisement.HasFill = true;
        // With a fill available, Movie shows a rewarded video worth 100 more coins (603) and the
        // Movie button is then hidden.
        Assert.Contains("[Ads] show rewardedVideo", s.Run("click Movie"));
        Assert.Equal(603, DataManager.Coin);
        Assert.Null(Session.Active("Movie"));

        int interstitials = 0;
        for (int run = 0; run < 6; run++)
        {
            s.Run("click Retry", "wait 0.1");
            Assert.True(Gc.Data.IsPlaying);
            Meteors();
            printed = s.Run("wait 10");
            Assert.NotNull(Session.Active("Retry"));
            Assert.Null(Session.Active("FirstPlayPop"));
            Assert.NotNull(Session.Active("Unlockable"));
            // Counts the runs whose result printed an interstitial.
            interstitials += printed.Contains("[Ads] show video") ? 1 : 0;
        }
        // Between one and five of the six runs show an interstitial, so it appears neither never
        // nor every time.
        Assert.InRange(interstitials, 1, 5);
        s.Run("click Portal", "wait 0.1");
        Assert.Equal("Portal", Session.Scene);
    }

    [Fact]
    public void FirstBestScoreOver10000AsksForAReviewOnce()
    {
        var s = Session.AtPortal(() => DataManager.EndTutorial());
        s.Run("click Start", "wait 0.1");
        Build.Set(Gc.Data, "score", 12000UL);
        Meteors();
        s.Run("wait 6");
        // The first best score above 10000 (12000 here) opens the review popup.
        Assert.NotNull(Session.Active("ReviewPop"));
        int coin = DataManager.Coin;
        var printed = s.Run("click Accept");
        Assert.DoesNotContain("[Error]", printed);
        Assert.Contains("[OpenURL] " + talbelio.ReviewManager.STORE_URL, printed);
        Assert.Null(Session.Active("ReviewPop"));
        // Accepting opens the store page without an error and pays 100 coins.
        Assert.Equal(coin + 100, DataManager.Coin);

        s.Run("click Retry", "wait 0.1");
        Build.Set(Gc.Data, "score", 13000UL);
        Meteors();
        s.Run("wait 6");
        // A later, higher best score of 13000 is still saved, but the popup does not return.
        Assert.Equal(13000UL, DataManager.GetBestScore(Difficulty.Easy));
        Assert.Null(Session.Active("ReviewPop"));
    }

    [Fact]
    public void FocusOffPausesAndKeepsScoreAndCoinsEncryptedAndBackgroundSchedulesReminders()
    {
        var s = Session.AtPortal(() => DataManager.EndTutorial());
        s.Run("click Start", "wait 0.1");
        Drop(Prefabs.Coin, Rocket.transform.position.x, Rocket.transform.position.y + 1);
        s.Run("wait 0.3");
        var data = Gc.Data;
        var score = data.Score;
        Assert.True(score > 0 && data.Coin == 1);

        s.Run("focus off");
        Assert.False(data.IsPlaying);
        Assert.NotNull(Session.Active("Go"));
        // Overwrites the raw score and coin fields while paused.
        Build.Set(data, "score", 99999UL);
        Build.Set(data, "coin", 999);
        s.Run("focus on");
        // Score and Coin read back unchanged, so these properties do not return the raw fields
        // alone.
        Assert.Equal(score, data.Score);
        Assert.Equal(1, data.Coin);

        // Sending the app to the background schedules three reminders, 24, 48 and 72 hours ahead.
        var printed = s.Run("pause on");
        Assert.Contains("[Notification] in 24:00:00", printed);
        Assert.Contains("[Notification] in 48:00:00", printed);
        Assert.Contains("[Notification] in 72:00:00", printed);
    }

    /// <summary>
    /// GameUiConrtoller.UpdateAttack starts the blink; the blink of the game's start is over after
    /// 2 s.
    /// </summary>
    [Fact]
    public void AttackLevelUpMakesTheAttackPaneBlink()
    {
        var s = Session.AtPortal(() => DataManager.EndTutorial());
        // Waits 2 s first so the start-of-game blink has finished before the level-up.
        s.Run("click Start", "wait 2", "click DebugAtk", "wait 0.3");
        Assert.NotNull(Session.Active("AttackPane"));
        Assert.Equal("2", Session.Text("AttackLv"));
        // The pane toggles every 0.25 s: visible at 0.3 s, hidden at 0.55 s, visible at 0.8 s, and
        // hidden again once the blink ends.
        s.Run("wait 0.25");
        Assert.Null(Session.Active("AttackPane"));
        s.Run("wait 0.25");
        Assert.NotNull(Session.Active("AttackPane"));
        s.Run("wait 1.5");
        Assert.Null(Session.Active("AttackPane"));
    }

    [Fact]
    public void TestControllerLogsTheContact()
    {
        var s = Session.AtPortal(() => DataManager.EndTutorial());
        // Starting a run is enough for the contact with TestBlock to be logged.
        Assert.Contains("OnCollisionEnter2D: TestBlock", s.Run("click Start", "wait 0.1"));
    }
}
