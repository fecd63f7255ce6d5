/*
 * Plays runs of the game scene through Session commands (click, touch, drag, wait) and checks the
 * rocket, the HUD and the falling objects against the game's rules. Game seeds the save, picks the
 * difficulty with portal clicks and presses Start, so each run begins already playing with 100
 * coins; the first-game test seeds its own save and sees the countdown instead. Objects a test
 * needs in a set place are dropped with Drop and kept by reference, and Unity's null check on a
 * destroyed object shows whether a hit or a pass removed them. Fired folds the live bullets,
 * pulses and energy gain into one sorted string, so a weapon's whole volley is compared in one
 * assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Session;

/// <summary>
/// A run from its start, typed as a player would; objects that must be in a given
/// place are copies of the prefabs the scene wired, placed as DebrisBorner places them.
/// </summary>
public class GameTests
{
    // The type's name is the property's, so the using static import can't serve it.
    private static Rocket Rocket => Session.Rocket;
    /// <summary>
    /// Evaluated on every read, so it always follows the rocket of the session running now.
    /// </summary>
    private static RocketData Data => Runner.RocketData(Rocket);

    /// <summary>
    /// A later game (the tutorial done) with the rocket unlocked and selected; the portal clicks
    /// (difficulty) come before Start.
    /// </summary>
    private static Session Game(int rocket, params string[] portal)
    {
        // The seeded save has the tutorial ended, the rocket unlocked and selected, and 100 coins;
        // those 100 coins are why the coin counter later reads 100 before a caught coin lands.
        var s = Session.AtPortal(() =>
        {
            DataManager.EndTutorial();
            DataManager.UnlockRocket(rocket, true);
            DataManager.SetSelectedRocketId(rocket);
            DataManager.AddCoin(100);
        });
        // Difficulty clicks run on the portal before Start; the 0.1 s wait lets the game scene
        // come up before the caller looks at it.
        s.Run(portal);
        s.Run("click Start", "wait 0.1");
        return s;
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so hidden copies are not counted.
    /// </summary>
    private static int Count<T>() where T : Component => Object.FindObjectsOfType<T>().Length;

    [Fact]
    public void FirstGameShowsTheRocketAndWaitsBehindTheCountdown()
    {
        // The tutorial is not ended here, so this start takes the first-game path with its
        // countdown.
        var s = Session.AtPortal(() =>
        {
            DataManager.AddCoin(1234);
            DataManager.UnlockRocket(4, true);
            DataManager.SetSelectedRocketId(4);
        });
        s.Run("click Start", "wait 0.1");
        // Rocket 4 carries WideGun2 at attack level 2, which the AttackLv text must show.
        Assert.IsType<WideGun2>(Rocket.GetComponent<Weapon>());
        Assert.Equal("0", Session.Text("Score"));
        // The coin counter groups thousands, so 1234 shows as 1,234.
        Assert.Equal("1,234", Session.Text("Coin"));
        Assert.Equal("2", Session.Text("AttackLv"));
        Assert.Null(Session.Active("Pause"));
        var counts = "";
        // Reads the countdown once a second: the four reads give 3, 2, 1, 0, and Go stays hidden
        // for all of them.
        for (int i = 0; i < 4; i++)
        {
            counts += Session.Text("Count");
            Assert.Null(Session.Active("Go"));
            s.Run("wait 1");
        }
        Assert.Equal("3210", counts);
        // After the countdown only Go remains, nothing has spawned or fired, and the status stays
        // Pause until Go is clicked.
        Assert.NotNull(Session.Active("Go"));
        Assert.Null(Session.Active("CountRing"));
        Assert.Equal(0, Count<Debri>() + Count<BulletBehaviour>());
        Assert.Equal(GameStatus.Pause, Gc.Data.gameStatus);

        s.Run("click Go");
        Assert.Equal(GameStatus.Playing, Gc.Data.gameStatus);
        // The control bar is fully shown, fades within 0.1 s of the first touch and is gone 0.4 s
        // after it.
        Assert.Equal(1f, Session.Active("ControllBar").GetComponent<CanvasGroup>().alpha);
        s.Run("touch 540 300", "wait 0.1");
        Assert.True(Session.Active("ControllBar").GetComponent<CanvasGroup>().alpha < 0.9f);
        s.Run("wait 0.3");
        Assert.Null(Session.Active("ControllBar"));
    }

    [Fact]
    public void LaterGamesStartAtOnce()
    {
        // A later game starts Playing at once with the pause button up; the first debris falls
        // within a second.
        var s = Game(0);
        Assert.Equal(GameStatus.Playing, Gc.Data.gameStatus);
        Assert.NotNull(Session.Active("Pause"));
        Assert.Null(Session.Active("PausePane"));
        s.Run("wait 1");
        Assert.Equal(1, Count<Debri>());
    }

    [Fact]
    public void DragMovesTheRocketByItsPixelsLeansAndStopsAtTheEdges()
    {
        var s = Game(0);
        // 540 is mid-screen on a 1080-pixel width; dragging to 700 moves 160 pixels, which at 22.5
        // world units per 1080 pixels is 3.333 units right, while the body leans to 340 degrees,
        // 20 degrees clockwise.
        s.Run("touch 540 300", "drag 700 300");
        Assert.Equal(160 * 22.5f / 1080, Rocket.transform.position.x, 3);
        Assert.Equal(340f, Rocket.Body.transform.rotation.eulerAngles.z, 1);
        // Holding the finger still for a second leaves x unchanged, so the rocket follows the
        // finger and does not drift.
        s.Run("wait 1");
        Assert.Equal(160 * 22.5f / 1080, Rocket.transform.position.x, 3);
        // Dragging to either screen edge stops the rocket at 10.25 or -10.25, one unit inside the
        // 11.25 half width.
        s.Run("drag 1080 300");
        Assert.Equal(11.25f - 1, Rocket.transform.position.x, 3);
        s.Run("drag 0 300");
        Assert.Equal(-11.25f + 1, Rocket.transform.position.x, 3);
    }

    /// <summary>
    /// What the weapon has fired: bullets by angle (and offset when straight up and off the rocket's
    /// x), pulses by scale (and their child's), and energy gained.
    /// </summary>
    private static string Fired(float energy)
    {
        // Offsets of straight shots are measured from the rocket's current x.
        float x = Rocket.transform.position.x;
        var shots = Object.FindObjectsOfType<BulletBehaviour>().Where(b => !(b is PulseBullet)).Select(b =>
        {
            var v = b.GetComponent<Rigidbody>().velocity;
            // Atan2(-v.x, v.y) gives 0 for straight up and positive angles for bullets leaning
            // left; a velocity of (-1, 3.73) gives 15.
            int angle = (int)Math.Round(Math.Atan2(-v.x, v.y) * 180 / Math.PI);
            return (angle, dx: angle == 0 ? (float)Math.Round(b.transform.position.x - x, 1) : 0f);
        }).OrderBy(b => b.angle).ThenBy(b => b.dx).Select(b => b.dx == 0 ? b.angle.ToString() : b.angle + "@" + b.dx);
        var pulses = Object.FindObjectsOfType<PulseBullet>()
            .Select(p => "pulse " + p.transform.localScale.x + "/" + p.transform.GetChild(0).localScale.x);
        // Energy shows only when it rose above the value the caller passed in.
        var gained = Data.Energy > energy ? new[] { "energy +" + (Data.Energy - energy) } : new string[0];
        return string.Join(" ", shots.Concat(pulses).Concat(gained));
    }

    [Fact]
    public void EachWeaponFiresOnItsIntervalWithItsPattern()
    {
        // Rocket, its interval at the table's level (WeaponData), shots to wait for, what is left.
        foreach (var (id, interval, shots, fired) in new[]
        {
            (7, 3.1f, 1, "-15 -5 5 15"),      // WideGun lv 4: a fan of lv bullets, 10 degrees apart
            (4, 3.3f, 1, "-15 -5 5 15"),      // WideGun2 lv 2: lv + 2 bullets
            (1, 1.82f, 1, "0"),               // MachineGun lv 1: one bullet along the body
            (11, 0.52f, 3, "0@-0.3 0 0 0@0.3"), // MachineGun2 lv 6: every third shot doubled
            (9, 6f, 1, "pulse 1.4/1.4"),      // PulseField lv 4: a pulse of 1 + lv / 10
            (10, 7f, 1, "energy +20"),        // AutoEnergy lv 5: 8% of 250
            (6, 10f, 1, ""),                  // None never fires
        })
        {
            var s = Game(id);
            // Energy starts from a known 100, so AutoEnergy's gain reads as an exact difference.
            Data.Energy = 100;
            // Ends 0.05 s before the first shot, which comes at the interval minus the charging
            // time; nothing may have fired yet.
            s.Run($"wait {interval - Data.AttackChargingTime - 0.05f}");
            Assert.Equal("", Fired(100));
            float energy = Data.Energy;
            // Then covers the remaining shots plus 0.1 s: MachineGun2 needs three, so 0.52 × 2 +
            // 0.1 = 1.14 s, and its third shot is the doubled one.
            s.Run($"wait {interval * (shots - 1) + 0.1f}");
            Assert.Equal(fired, Fired(energy));
        }
    }

    [Fact]
    public void BulletsDestroyDebrisAndVanishOffScreenMeteorsOnlyFallFaster()
    {
        var s = Game(1);
        // Lands 0.05 s after MachineGun's first shot, with the debris at y 6 straight in the
        // bullet's path.
        s.Run($"wait {1.82f - Data.AttackChargingTime + 0.05f}");
        var debri = Drop(Prefabs.Debri, 0, 6);
        s.Run("wait 0.4");
        // Unity's == null is true for a destroyed object, so this proves the bullet destroyed the
        // debris, for 1 point and a burst, and was used up.
        Assert.True(debri == null);
        Assert.Equal(1ul, Gc.Data.Score);
        Assert.NotNull(Session.Active("HitDebri(Clone)"));
        Assert.Equal(0, Count<BulletBehaviour>());

        s.Run("wait 1.5");
        // Clears the debris that spawned meanwhile, so nothing else can score or take a bullet.
        foreach (var d in Object.FindObjectsOfType<Debri>())
            Object.Destroy(d.gameObject);
        // One meteor on the bullet's line and a twin 6 units aside: the shot one scores nothing
        // and absorbs the bullet, yet falls 5 units/s faster than its twin.
        var shot = Drop(Prefabs.Meteo, 0, 25);
        var aside = Drop(Prefabs.Meteo, 6, 25);
        s.Run("wait 0.6");
        Assert.Equal(1ul, Gc.Data.Score);
        Assert.Equal(0, Count<BulletBehaviour>());
        Assert.Equal(-5f, shot.GetComponent<Rigidbody>().velocity.y - aside.GetComponent<Rigidbody>().velocity.y, 2);

        // The next shot has no target; it is still alive below y 30 after 1.1 s and gone 0.2 s
        // later, once off screen.
        s.Run($"wait {1.82f - Data.AttackChargingTime + 0.05f}");
        var bullet = Object.FindObjectOfType<BulletBehaviour>();
        s.Run("wait 1.1");
        Assert.True(bullet != null && bullet.transform.position.y < 30);
        s.Run("wait 0.2");
        Assert.True(bullet == null);
    }

    [Fact]
    public void DebrisMeteorsCoinsAndItemsFallOnTheirTimes()
    {
        // Easy: debris every 1 - 0.2 LV s, items every 15 s (energy possible from attack level 2,
        // Hornet's), coins every 26 s, meteors every 30 - LV s; seed 1 makes the second item energy.
        var s = Game(5);
        // HashSet.Add returns true only the first time, so each falling object is recorded once,
        // at its first frame.
        var seen = new HashSet<DebriBehaviour>();
        var born = new List<(float t, string what, Vector3 at, Color color)>();
        var alert = new List<bool>();
        float alertX = 0;
        var printed = "";
        // Steps one 60 fps frame (0.0167 s) at a time to 31 s after load, so birth times are
        // accurate to about a frame.
        while (Time.timeSinceLevelLoad < 31)
        {
            printed += s.Run("wait 0.0167");
            foreach (var o in Object.FindObjectsOfType<DebriBehaviour>().Where(seen.Add))
                born.Add((Time.timeSinceLevelLoad, o.GetType().Name, o.transform.position, o is Debri d ? d.color : default));
            var a = Object.FindObjectOfType<MeteoAlert>();
            // Keeps the first alert's x; afterwards each frame records whether its first child is
            // shown.
            if (a != null && alert.Count == 0)
                alertX = a.transform.position.x;
            if (a != null)
                alert.Add(a.transform.GetChild(0).gameObject.activeSelf);
        }
        var debris = born.Where(b => b.what == "Debri").ToList();
        // Skip(1) shifts the index by one, so debris[i] is the debris born just before b and gap
        // is the time since it.
        var gaps = debris.Skip(1).Select((b, i) => (b.t, gap: b.t - debris[i].t)).ToList();
        // LV rises every 10 s, giving gaps of 1, 0.8 and 0.6 s in the three windows; gaps near 10,
        // 20 and 30 s are skipped because they can straddle a level change.
        Assert.All(gaps.Where(g => g.t < 10), g => Assert.Equal(1f, g.gap, 1));
        Assert.All(gaps.Where(g => g.t > 11 && g.t < 20), g => Assert.Equal(0.8f, g.gap, 1));
        Assert.All(gaps.Where(g => g.t > 21 && g.t < 30), g => Assert.Equal(0.6f, g.gap, 1));
        // Debris turns from red to green once 20 s have passed.
        Assert.All(debris.Where(b => b.t < 20), b => Assert.Equal(new Color(1, 0.12f, 0.12f), b.color));
        Assert.All(debris.Where(b => b.t > 20.1f), b => Assert.Equal(new Color(0.5f, 1, 0.5f), b.color));
        var others = born.Where(b => b.what != "Debri").Select(b => b.what + " " + Math.Round(b.t) + " " + Math.Round(b.at.y)).ToList();
        // Each item with its time and spawn height rounded: Attack at 15 s, Coin at 26 s, the
        // meteor at 28 s (30 - LV 2) from y 40, and the second item at 30 s being Energy.
        Assert.Equal(new[] { "Attack 15 30", "Coin 26 30", "Meteo 28 40", "Energy 30 30" }, others);
        var meteo = born.Single(b => b.what == "Meteo");
        // The alert sits at the meteor's x in screen pixels: (x + 11.25) / 22.5 × 1080, so x 0
        // gives 540.
        Assert.Equal((meteo.at.x + 11.25f) / 22.5f * 1080, alertX, 1);
        // Between 30 and 40 frames of alert (about 0.5 to 0.67 s), with its first child both on
        // and off, and the Alert sound printed.
        Assert.InRange(alert.Count, 30, 40);
        Assert.Contains(true, alert);
        Assert.Contains(false, alert);
        Assert.Contains("[Audio] play Alert", printed);
    }

    [Fact]
    public void ItemsRefillRaiseAndFlyToTheCounterMeteorsSmashDebris()
    {
        var s = Game(0);
        // Debris and meteor on the same x, the meteor 4 units higher: within 0.3 s the debris is
        // gone, the meteor remains and the burst shows at x 6.
        var debri = Drop(Prefabs.Debri, 6, 10);
        var meteo = Drop(Prefabs.Meteo, 6, 14);
        s.Run("wait 0.3");
        Assert.True(debri == null);
        Assert.True(meteo != null);
        Assert.Equal(6f, Session.Active("HitDebri(Clone)").transform.position.x);

        // An energy item adds 25, taking 50 to 75.
        Data.Energy = 50;
        Drop(Prefabs.Energy, 0, 1.4f);
        s.Run("wait 0.05");
        Assert.Equal(75f, Data.Energy);

        Drop(Prefabs.Coin, 0, 1.4f);
        s.Run("wait 0.05");
        // The caught coin counts for the run, and its points reach the score text.
        Assert.Equal(1, Gc.Data.Coin);
        Assert.Equal(Gc.Data.Score.ToString("N0"), Session.Text("Score"));
        // After 0.5 s the flying logo is between x 4 and 7, on the line through the origin and
        // (10.25, 19); the counter reads 100 until the logo is gone and 101 after.
        var logo = Object.FindObjectOfType<GetCoinMover>();
        s.Run("wait 0.5");
        var at = logo.transform.position;
        Assert.InRange(at.x, 4, 7);
        Assert.Equal(at.x / (11.25f - 1), at.y / (20f - 1), 3);
        Assert.Equal("100", Session.Text("Coin"));
        s.Run("wait 0.6");
        Assert.True(logo == null);
        Assert.Equal("101", Session.Text("Coin"));

        s.Run("wait 0.5");
        // The attack item raises the level to 2 and starts a special attack without showing
        // AttackPane.
        Drop(Prefabs.Attack, 0, 1.4f);
        s.Run("wait 0.05");
        Assert.Equal(2, Gc.RocketAttackLv);
        Assert.Equal(Gc.Data.Score.ToString("N0"), Session.Text("Score"));
        // Thirty-six bullets fire at once and 36 more within 0.25 s; by 1.5 s later the
        // SpecialAttack component has left the rocket.
        Assert.Equal(36, Count<BulletBehaviour>());
        Assert.Null(Session.Active("AttackPane"));
        s.Run("wait 0.25");
        Assert.Equal(72, Count<BulletBehaviour>());
        Assert.Equal("2", Session.Text("AttackLv"));
        s.Run("wait 1.5");
        Assert.Null(Session.Active("AttackPane"));
        Assert.Null(Rocket.GetComponent<SpecialAttack>());
    }

    [Fact]
    public void DebrisCostsEnergyBySizeAndDifficultyMeteorsCost30()
    {
        foreach (var (harder, ratio) in new[] { (1, 1f), (2, 2f) })
        {
            // One Harder click gives the cost ratio 1 and two clicks give 2.
            var s = Game(0, Enumerable.Repeat("click Harder", harder).ToArray());
            // Scale-1 debris costs 5 × ratio, scale-2 debris 10 × ratio more, a meteor a flat 30:
            // at ratio 2 energy reads 90, then 70, then 40.
            Drop(Prefabs.Debri, 0, 1.2f);
            s.Run("wait 0.05");
            Assert.Equal(100 - 5 * ratio, Data.Energy);
            Drop(Prefabs.Debri, 0, 1.8f, 2);
            s.Run("wait 0.05");
            Assert.Equal(100 - 15 * ratio, Data.Energy);
            Drop(Prefabs.Meteo, 0, 1.5f);
            s.Run("wait 0.05");
            Assert.Equal(70 - 15 * ratio, Data.Energy);
        }
    }

    [Fact]
    public void HitsAndPassesAreIgnoredOnceTheRunIsOver()
    {
        var s = Game(0);
        // A scale-40 debris on the rocket takes all the energy and ends the run.
        Drop(Prefabs.Debri, 0, 20.5f, 40);
        s.Run("wait 0.05");
        Assert.Equal(0f, Data.Energy);
        Assert.Equal(GameStatus.GameOver, Gc.Data.gameStatus);
        var score = Gc.Data.Score;
        // After game over a meteor on the rocket stays and costs nothing, and a debris below y -21
        // is removed as it passes but adds no score.
        var late = Drop(Prefabs.Meteo, 0, 1.5f);
        var passing = Drop(Prefabs.Debri, 5, -21.1f);
        s.Run("wait 0.05");
        Assert.True(late != null && passing == null);
        Assert.Equal(score, Gc.Data.Score);
        Assert.Equal(GameStatus.GameOver, Gc.Data.gameStatus);
    }

    [Fact]
    public void PassedDebrisScoresBySizeLevelAndDifficultyCoinsAndLevelsFollow()
    {
        // Rocket 6 never fires, so only passes change the score; the two Harder clicks select the
        // higher difficulty.
        var s = Game(6, "click Harder", "click Harder");
        ulong Pass(float scale)
        {
            var before = Gc.Data.Score;
            // Dropped below -20.1 by its own scale so it passes within one frame; the return is
            // the score that pass earned.
            Drop(Prefabs.Debri, 5, -20.1f - scale, scale);
            s.Run("wait 0.0167");
            return Gc.Data.Score - before;
        }
        // At LV 0 a pass scores its scale: 1, then 2, making the score 3.
        Assert.Equal(1ul, Pass(1));
        Assert.Equal(2ul, Pass(2));
        Assert.Equal(Gc.Data.Score.ToString("N0"), Session.Text("Score"));
        // Passing a scale of 9996 brings the score to exactly 9999 with no coin; one more point
        // reaches 10000 and a coin is born at y 30; 19999 adds none and 20000 adds a second.
        Pass(9999 - Gc.Data.Score);
        Assert.Equal(0, Count<Coin>());
        Pass(1);
        Assert.Equal(30f, Object.FindObjectOfType<Coin>().transform.position.y, 0);
        Pass(9999);
        Assert.Equal(1, Count<Coin>());
        Pass(1);
        Assert.Equal(2, Count<Coin>());

        // After 10 s LV becomes 1: the debris interval drops to 0.8, and the same scale-2 pass now
        // scores 12 instead of 2.
        Assert.Equal(1f, Gc.Data.DebriTime);
        s.Run("wait 9.5");
        Assert.Equal(0, Gc.Data.LV);
        s.Run("wait 0.5");
        Assert.Equal(1, Gc.Data.LV);
        Assert.Equal(0.8f, Gc.Data.DebriTime, 3);
        Assert.Equal(12ul, Pass(2));
    }
}
