/*
 * Drives the game end to end through the Play host: most tests launch with Play.Start, optionally
 * with switches and saved PlayerPrefs, then feed Play.Run steps (tap, wait seconds, hit an object
 * path, press a UI path, scroll, screen). They check the lines those steps return, such as sounds,
 * haptics, ads and logs, and the lines Play.Shown lists for what is on screen. Host.Find reaches
 * objects by hierarchy path, or gives null, for checks on transforms, cameras, images and
 * components. The last three tests build UpgradeManager, BaseDifficultyScript and RoadVertex
 * directly and never start the host.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarnoNo;
using GarnoNo.Haptic;
using GarnoNo.Upgrade;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job: the game played through the example host; upgrades, difficulty and road vertices by their public calls.</summary>
public class JobTests
{
    /// <summary>
    /// Path prefixes for the start menu, the in-game top bar and the market popup, as they appear
    /// in Play.Shown lines and in press steps.
    /// </summary>
    const string Menu = "Canvas/SafeArea/StartMenu/", Top = "Canvas/SafeArea/TopBar/", Market = "Canvas/Popups/PopupMarket/";

    /// <summary>
    /// Collects the State text of each market item under the given tab, in the order Play.Shown
    /// lists them, keeping the part after ": ".
    /// </summary>
    static string[] States(string items) =>
        Play.Shown().Where(l => l.StartsWith(Market + items) && l.Contains("/State: ")).Select(l => l.Split(": ")[1]).ToArray();

    [Fact]
    public void Launch_ShowsSavedRoadBestGemsBadgeAndStartsSdks()
    {
        // Saved level 2 is shown below as Road 3, so the road label is the saved level plus one;
        // the safe-area offset checked at the end is read under this 750x1500 screen.
        Play.Start("--screen 750x1500", () =>
        {
            PlayerPrefs.SetInt("CurrentLevel", 2);
            PlayerPrefs.SetInt("BestScore", 42);
            PlayerPrefs.SetFloat("Currency", 60);
        });
        Assert.Contains("log Facebook app activated", Play.Out);
        Assert.Contains("log Tenjin connected", Play.Out);
        // The pop sound is expected within the first second after launch, before any input.
        Assert.Contains("sound Pop 1", Play.Run("wait 1"));
        var screen = Play.Shown();
        Assert.Contains(Menu + "RoadIcon/Road: Road 3", screen);
        Assert.Contains(Menu + "BestScore/Best: 42", screen);
        Assert.Contains(Menu + "Gems/Amount: 60", screen);
        // This badge is gone once the market has been opened and closed, as the market test
        // checks.
        Assert.Contains(Menu + "MenuButtons/Market/Badge/Label: !", screen);
        Assert.Contains(Menu + "TapToStart: TAP TO START", screen);
        Assert.Equal(0.25f, Host.Find("Main Camera").GetComponent<Camera>().backgroundColor.r, 3); // the third level's colours
        Assert.Equal(-83f, ((RectTransform)Host.Find("Canvas/SafeArea").transform).offsetMax.y);
    }

    [Fact]
    public void StartRoad_TapOpensTopBarAndDropsFirstRoadPieceAfter4s()
    {
        Play.Start();
        Play.Run("wait 1");
        float cameraZ = Host.Find("Main Camera").transform.position.z;
        // One tap starts the road, and the camera has moved forward in z within the second that
        // follows.
        Play.Run("tap", "wait 1");
        var screen = Play.Shown();
        Assert.DoesNotContain(Menu + "TapToStart: TAP TO START", screen);
        Assert.Contains(Top + "CurrentRoad: Road 1", screen);
        Assert.Contains(Top + "NextRoad: Road 2", screen);
        Assert.Contains(Top + "Score: 0", screen);
        Assert.Contains(Top + "Gems/Amount: 0", screen);
        Assert.True(Host.Find("Main Camera").transform.position.z > cameraZ);
        // Worked timing: the initial road piece still exists 3.5 s after the tap (1 + 2.5) and is
        // gone by 4.5 s, which brackets the 4 s drop.
        Play.Run("wait 2.5");
        Assert.NotNull(Host.Find("InitialRoad"));
        Play.Run("wait 1");
        Assert.Null(Host.Find("InitialRoad"));
    }

    [Fact]
    public void Rings_SphereScoresWithPraiseAndMissedRingBreaksAndFalls()
    {
        Play.Start();
        Play.Run("tap", "wait 1");
        // Hitting a ring's sphere and then the ring itself is a perfect pass: light haptic, NICE!
        // praise and +1 points, with the score at 2 after this single ring.
        var took = Play.Run("hit Pool/Ring#1/Sphere", "hit Pool/Ring#1", "wait 0.5");
        Assert.Contains("haptic LightImpact", took);
        Assert.Contains("sound RingPassed 1", took);
        var screen = Play.Shown();
        Assert.Contains(Top + "Perfect: NICE!", screen);
        Assert.Contains(Top + "Points: +1", screen);
        Assert.Contains(Top + "Score: 2", screen);
        Assert.Equal(1f / 6, Host.Find("Canvas/SafeArea/TopBar").GetComponent<TopBarHandler>().BarT, 3);
        // Ring#2 is hit without its sphere: it breaks, drops below its start height, and still
        // adds one, taking the score from 2 to 3.
        Transform ring = Host.Find("Pool/Ring#2").transform;
        float y = ring.position.y;
        Assert.Contains("sound Break 1", Play.Run("hit Pool/Ring#2", "wait 0.5"));
        Assert.True(ring.position.y < y);
        Assert.Contains(Top + "Score: 3", Play.Shown());
    }

    [Fact]
    public void BonusStage_WidensViewPopsRingsInTurnAndFinalSphereIsBullseye()
    {
        Play.Start();
        Play.Run("tap", "wait 1");
        // After the Play.AllRings steps, 0.15 s lets the first bonus ring start growing while the
        // fifth is still at zero scale, so the rings appear one after another.
        Play.Run(Play.AllRings);
        Play.Run("wait 0.15");
        Assert.True(Host.Find("Pool/BonusRing#1").transform.localScale.x > 0f);
        Assert.Equal(0f, Host.Find("Pool/BonusRing#5").transform.localScale.x);
        Play.Run("wait 1");
        Assert.Equal(80f, Host.Find("Main Camera").GetComponent<Camera>().fieldOfView, 1);
        // A bonus ring's sphere gives a light haptic; the fifth and final ring's sphere gives a
        // medium one and the BULLSEYE title.
        var took = Play.Run("hit Pool/BonusRing#1/Sphere", "hit Pool/BonusRing#5/Sphere", "wait 0.8");
        Assert.Contains("haptic LightImpact", took);
        Assert.Contains("haptic MediumImpact", took);
        Assert.Contains("Canvas/Bullseye/BULLSEYE/Title: BULLSEYE!", Play.Shown());
        // After 7 more seconds the finish panel shows 39 points and 50 gems, twice the 25 gems a
        // plain road completion gives in the next test.
        Play.Run("wait 7");
        Assert.Equal("+30", Host.Find("Canvas/Bullseye/BULLSEYE/Points").GetComponent<TextMeshProUGUI>().text); // x3
        var screen = Play.Shown();
        Assert.Contains("Canvas/LevelFinish/ScorePanel/Score: 39", screen);
        Assert.Contains("Canvas/LevelFinish/Gems: +50", screen);
    }

    [Fact]
    public void RoadComplete_ShowsRoadScoreGemsExtraOfferSplatThenTapGoesToNextRoad()
    {
        // GameCount 2 is saved here, and the tap after the finish raises it to the games 3 checked
        // at the end.
        Play.Start(saved: () => PlayerPrefs.SetInt("GameCount", 2));
        Play.Run("tap", "wait 1");
        Play.Run(Play.AllRings);
        // Eight seconds after the rings, the finish panel reports Road 1, 16 points, 25 gems and a
        // Watch offer, and the splat particles are playing.
        Play.Run("wait 8");
        var screen = Play.Shown();
        Assert.Contains("Canvas/LevelFinish/Road: Road 1", screen);
        Assert.Contains("Canvas/LevelFinish/ScorePanel/Score: 16", screen);
        Assert.Contains("Canvas/LevelFinish/Gems: +25", screen);
        Assert.Contains("Canvas/LevelFinish/ExtraGems/Watch [button]", screen);
        Assert.True(Host.Find("Splat/SplatParticle").GetComponent<ParticleSystem>().isPlaying);
        // The tap moves on to road 2, and the saved line holds 25 gems, best 16, road 2 and one
        // game more than the saved 2.
        Play.Run("tap", "wait 1");
        screen = Play.Shown();
        Assert.Contains(Menu + "RoadIcon/Road: Road 2", screen);
        Assert.Contains("gems 25, best 16, road 2, games 3", screen);
    }

    [Fact]
    public void GameOver_OffersContinueWithCountdownThenNoThanksShowsScoresAndTapRestarts()
    {
        Play.Start();
        // The score reaches 3 from one perfect ring (2) and one plain ring (1) before the ball
        // hits the second obstacle.
        Play.Run("tap", "wait 1", "hit Pool/Ring#1/Sphere", "hit Pool/Ring#1", "hit Pool/Ring#2");
        // The continue countdown ticks within 1.5 s, and the panel shows the progress with the
        // percent sign ahead of the number.
        Assert.Contains("sound ClockTick 2", Play.Run("hit Pool/Obstacle#2", "wait 1.5"));
        Assert.Contains("Canvas/Continue/Percent: %33 Completed", Play.Shown());
        // The countdown image's fill has dropped below 1 as its time runs.
        Assert.True(Host.Find("Canvas/Continue/Countdown").GetComponent<Image>().fillAmount < 1f);
        Image drop = Host.Find("Canvas/GameOver/Splash/Drop").GetComponent<Image>();
        Assert.NotNull(drop.sprite);
        Assert.True(drop.color.a < 0.5f); // fading out
        // Declining hides the continue panel and shows the end panel with score 3, the same 33
        // percent, and best 3 on a fresh save.
        Play.Run("press Canvas/Continue/NoThanks", "wait 1");
        var screen = Play.Shown();
        Assert.DoesNotContain("Canvas/Continue/Percent: %33 Completed", screen);
        Assert.Contains("Canvas/EndGame/Score: 3", screen);
        Assert.Contains("Canvas/EndGame/Percent: %33 Completed", screen);
        Assert.Contains("Canvas/EndGame/Crown/Best: 3", screen);
        // The restart tap saves best 3 and one game played, with the road still 1.
        Play.Run("tap", "wait 1");
        Assert.Contains("gems 0, best 3, road 1, games 1", Play.Shown());
    }

    [Fact]
    public void ReviveByVideo_PlayGoesOnWhereBallDiedAfterTap()
    {
        Play.Start();
        // Dying right after one plain ring leaves the score at 1; Continue plays a rewarded video
        // through the ad service.
        Play.Run("tap", "wait 1", "hit Pool/Ring#1", "hit Pool/Obstacle#1", "wait 1");
        Assert.Contains("ad rewarded", Play.Run("press Canvas/Continue/Continue", "wait 0.5"));
        var screen = Play.Shown();
        // After the reward both panels are gone and a TAP TO CONTINUE prompt waits; the ball keeps
        // its z for a further second until the tap, then moves on from the same place.
        Assert.Contains(Top + "TapToContinue: TAP TO CONTINUE", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/Continue/") || l.StartsWith("Canvas/EndGame/"));
        Transform ball = Host.Find("Ball").transform;
        float z = ball.position.z;
        Play.Run("wait 1");
        Assert.Equal(z, ball.position.z);
        Play.Run("tap", "wait 1");
        Assert.True(ball.position.z > z);
    }

    [Fact]
    public void ContinueWithNoVideo_ShowsLoadingFor3sThenScores()
    {
        // With --no-ads the ad service loads nothing, so pressing Continue has no video to play.
        Play.Start("--no-ads");
        // Worked timing: 2.5 s after the press the loading popup is still up and no scores show;
        // by 3.5 s it is gone and the end panel shows the score of 1 from the one plain ring.
        Play.Run("tap", "wait 1", "hit Pool/Ring#1", "hit Pool/Obstacle#1", "wait 1", "press Canvas/Continue/Continue", "wait 2.5");
        var screen = Play.Shown();
        Assert.Contains("popup PopupLoading", screen);
        Assert.DoesNotContain("Canvas/EndGame/Score: 1", screen);
        Play.Run("wait 1");
        screen = Play.Shown();
        Assert.DoesNotContain("popup PopupLoading", screen);
        Assert.Contains("Canvas/EndGame/Score: 1", screen);
    }

    [Fact]
    public void ExtraGems_VideoGives100GemsWithAnimation()
    {
        Play.Start(saved: () => PlayerPrefs.SetInt("GameCount", 2));
        // Dies on the first obstacle, declines the continue and reaches the end panel with its
        // extra-gems offer.
        Play.Run("tap", "wait 1", "hit Pool/Obstacle#1", "wait 1", "press Canvas/Continue/NoThanks", "wait 1");
        // One video adds 100 gems to the empty wallet, plays the gem sound and shows a +100 label
        // that is still on screen half a second later.
        var watched = Play.Run("press Canvas/EndGame/ExtraGems/Watch", "wait 0.5");
        Assert.Contains("ad rewarded", watched);
        Assert.Contains("sound RubyGained 1", watched);
        var screen = Play.Shown();
        Assert.Contains(Top + "Gems/Amount: 100", screen);
        // Games is still the saved 2 because no restart tap has come yet; best stays 0 since no
        // ring was passed.
        Assert.Contains("gems 100, best 0, road 1, games 2", screen);
        Assert.Contains(screen, l => l.EndsWith("/PlusHundred: +100")); // rising, not yet faded
        // A second press one second later finds no button, so the offer pays only once and the
        // saved 100 gems are unchanged.
        Assert.Equal(new[] { "nothing to press at Canvas/EndGame/ExtraGems/Watch" }, Play.Run("wait 1", "press Canvas/EndGame/ExtraGems/Watch"));
        Assert.Contains("gems 100, best 0, road 1, games 2", Play.Shown());
    }

    [Fact]
    public void Market_ShowsStatesBuysWatchesFollowsSelectsAndScrollTicks()
    {
        // Worked gems: 60 saved, and ball 2 bought for 50 leaves the 10 that the market and the
        // start menu later show; ball 3 at 500 stays out of reach.
        Play.Start(saved: () => PlayerPrefs.SetFloat("Currency", 60));
        Play.Run("wait 1", "press " + Menu + "MenuButtons/Market", "wait 0.3");
        // Ball states in item order: the selected default, two prices, a two-video unlock and two
        // follow unlocks; BallItem#n is list entry n − 1.
        Assert.Equal(new[] { "SELECTED", "50", "500", "WATCH 0/2", "FOLLOW", "FOLLOW" }, States("Balls/"));
        Assert.Empty(States("Roads/")); // it opens on the balls
        Assert.Same(MarketManager.Instance.BallTypeMarketList[0].Mesh, BallMesh()); // the Waffle ball until one is chosen
        Transform icon = Host.Find(Market + "Balls/Content/BallItem#2/Icon").transform;
        Play.Run("wait 1.3");
        Assert.NotEqual(0f, icon.localRotation.z); // it can be bought: its icon swings
        PressBall(3); // 500 gems: too dear, nothing happens
        PressBall(2);
        Assert.Equal(0f, icon.localRotation.z); // bought: the swing stops
        Assert.Same(MarketManager.Instance.BallTypeMarketList[1].Mesh, BallMesh());
        // Each press of ball 4 plays a rewarded video and moves its counter on from 0/2 to 1/2;
        // the second press makes it selectable.
        Assert.Contains("ad rewarded", PressBall(4));
        Assert.Equal("WATCH 1/2", States("Balls/")[3]);
        Assert.Contains("ad rewarded", PressBall(4));
        // Ball 5 unlocks by opening its follow link and turns to SELECT, while ball 6 keeps
        // FOLLOW.
        Assert.Contains("link https://example.com/follow/belvotec", PressBall(5));
        Assert.Equal(new[] { "SELECT", "SELECTED", "500", "SELECT", "SELECT", "FOLLOW" }, States("Balls/"));
        // Pressing an unlocked ball selects it: the mesh changes, and SELECTED moves from ball 2
        // to ball 5 while ball 2 goes back to SELECT.
        PressBall(5);
        Assert.Same(MarketManager.Instance.BallTypeMarketList[4].Mesh, BallMesh());
        Assert.Equal(new[] { "SELECT", "SELECT", "500", "SELECT", "SELECTED", "FOLLOW" }, States("Balls/"));
        Assert.Contains(Market + "Gems: 10", Play.Shown());
        // Roads tab: the selected default, a 75-gem road, a one-video unlock and a follow unlock.
        Play.Run("press " + Market + "RoadsTab", "wait 0.2");
        Assert.Equal(new[] { "SELECTED", "75", "WATCH 0/1", "FOLLOW" }, States("Roads/"));
        // Scrolling the road list by 40 gives a selection haptic.
        Assert.Contains("haptic Selection", Play.Run("scroll " + Market + "Roads 40"));
        Play.Run("press " + Market + "Close", "wait 0.3");
        var screen = Play.Shown();
        Assert.DoesNotContain("popup PopupMarket", screen);
        Assert.DoesNotContain(Menu + "MenuButtons/Market/Badge/Label: !", screen);
        Assert.Contains(Menu + "Gems/Amount: 10", screen);
        // After a death and restart, list entry 4 is still the ball's mesh, so the choice outlasts
        // the restart.
        Play.Run(Restart);
        Assert.Same(MarketManager.Instance.BallTypeMarketList[4].Mesh, BallMesh());
    }

    /// <summary>
    /// Presses a market ball item, numbered from 1, and returns the output; the 0.2 s wait lets the
    /// next press past the lockout after a button press that ButtonFeel checks.
    /// </summary>
    static List<string> PressBall(int n) => Play.Run("press " + Market + "Balls/Content/BallItem#" + n, "wait 0.2");

    /// <summary>
    /// The mesh on the ball's Model child, which a market choice replaces.
    /// </summary>
    static Mesh BallMesh() => Host.Find("Ball/Model").GetComponent<MeshFilter>().mesh;

    [Fact]
    public void RoadLook_SelectedRoadTexturesGoOnRoadAndEndGlowPulses()
    {
        // 75 gems saved is exactly the price of the second road, so pressing RoadItem#2 later can
        // unlock it.
        Play.Start(saved: () => PlayerPrefs.SetFloat("Currency", 75));
        var handler = Host.Find("Road").GetComponent<RoadTextureHandler>();
        // Play.Field reads the handler's private materials by field name.
        Material road = Play.Field<Material>(handler, "roadMaterial"), end = Play.Field<Material>(handler, "endRoadMaterial");
        var patterns = MarketManager.Instance.RoadPatternMarketList;
        Assert.Same(patterns[0].RoadTexture, road.mainTexture);
        Assert.Same(patterns[0].EndRoadTexture, end.mainTexture);
        // The end road's emission red changes within 0.3 s, so the glow is animated from launch.
        float glow = end.GetColor("_EmissionColor").r;
        Play.Run("wait 0.3");
        Assert.NotEqual(glow, end.GetColor("_EmissionColor").r);
        // Opens the market, switches to roads and picks the second road; both materials take that
        // pattern's textures with no wait after the press.
        Play.Run("wait 1", "press " + Menu + "MenuButtons/Market", "wait 0.2", "press " + Market + "RoadsTab", "wait 0.2", "press " + Market + "Roads/Content/RoadItem#2");
        Assert.Same(patterns[1].RoadTexture, road.mainTexture);
        Assert.Same(patterns[1].EndRoadTexture, end.mainTexture);
    }

    [Fact]
    public void Settings_TogglesRestoreAndConsentUnderGdpr()
    {
        const string P = "Canvas/Popups/PopupSettings/";
        // --gdpr marks the user as under GDPR, and with it the settings popup offers the Consent
        // button.
        Play.Start("--gdpr");
        Play.Run("wait 1", "press " + Menu + "Settings", "wait 0.2");
        var screen = Play.Shown();
        Assert.Contains("popup PopupSettings", screen);
        Assert.Contains(P + "Consent [button]", screen);
        Assert.True(Host.Find(P + "Sound").GetComponent<Animator>().GetBool("IsActive"));
        // One press each turns sound and haptics off: both animators drop IsActive, and
        // SoundManager.Mute and RubyHapticManager.IsDisabled become true.
        Play.Run("press " + P + "Sound", "wait 0.2", "press " + P + "Haptics", "wait 0.2");
        Assert.False(Host.Find(P + "Sound").GetComponent<Animator>().GetBool("IsActive"));
        Assert.False(Host.Find(P + "Haptics").GetComponent<Animator>().GetBool("IsActive"));
        Assert.True(SoundManager.Mute && RubyHapticManager.IsDisabled);
        // Restore with nothing bought logs that there is nothing to restore; Consent opens the
        // consent dialog, which prints "consent".
        Assert.Contains("log No purchases to restore", Play.Run("press " + P + "Restore", "wait 0.2"));
        Assert.Contains("consent", Play.Run("press " + P + "Consent", "wait 0.2"));
        Play.Run("press " + P + "Close", "wait 0.1");
        Assert.DoesNotContain("popup PopupSettings", Play.Shown());
    }

    [Fact]
    public void ButtonFeel_PressGivesLightHapticAndClickAndIgnoresTapsFor02s()
    {
        Play.Start();
        Play.Run("wait 1");
        // The press output starts with the light haptic and then the click, in that order, and the
        // tap right after does not start the game.
        var pressed = Play.Run("press " + Menu + "MenuButtons/NoAds", "tap");
        Assert.Equal(new[] { "haptic LightImpact", "sound ButtonClick 2" }, pressed.Take(2));
        Assert.False(GameManager.Instance.IsGameStarted);
        Assert.Equal(new[] { "nothing to press at " + Menu + "Settings" }, Play.Run("press " + Menu + "Settings")); // the input disabler lies over it
        // 0.3 s later the tap gets through and the game starts.
        Play.Run("wait 0.3", "tap");
        Assert.True(GameManager.Instance.IsGameStarted);
    }

    /// <summary>
    /// Death, decline, wait on the scores, then the tap that restarts; RestartAt splits this after
    /// the sixth step to time the tap.
    /// </summary>
    static readonly string[] Restart = { "tap", "wait 1", "hit Pool/Obstacle#1", "wait 1", "press Canvas/Continue/NoThanks", "wait 0.5", "tap", "wait 0.1" };

    /// <summary>
    /// Dies, declines and waits on the scores, so that the tap that restarts comes at <paramref name="time"/>.
    /// </summary>
    static List<string> RestartAt(float time)
    {
        // Worked example: if Time.time is 4.5 after the six steps and time is 24.5, the wait is
        // 24.5 − 4.5 − 1/60 ≈ 19.983 s before the final tap and 0.1 s wait.
        Play.Run(Restart.Take(6).ToArray());
        Play.Run("wait " + (time - Time.time - 1 / 60f).ToString(CultureInfo.InvariantCulture));
        return Play.Run(Restart.Skip(6).ToArray());
    }

    [Fact]
    public void AdPacing_InterstitialOnRestartOnlyAfterIntervalAndNeverAfterNoAds()
    {
        Play.Start();
        // No interstitial on the restart at 24.5 s, one at 27.5 s, and another at 53 s (27.5 +
        // 25.5).
        Assert.DoesNotContain("ad interstitial", RestartAt(24.5f)); // the interval counts from the launch
        Assert.Contains("ad interstitial", RestartAt(27.5f));
        Play.Run("wait 1");
        // The store refuses the no_ads purchase, so the NoAds button stays on and the next
        // interstitial still shows.
        Assert.Contains("log Purchase of no_ads refused", Play.Run("press " + Menu + "MenuButtons/NoAds", "wait 0.2"));
        Assert.Contains("ad interstitial", RestartAt(27.5f + 25.5f));
        Assert.Contains(Menu + "MenuButtons/NoAds [button]", Play.Run("wait 1", "screen"));
        // Once no_ads is owned, the restart at 90 s shows no interstitial and the NoAds button is
        // marked off.
        Billing.SetOwned("no_ads");
        Assert.DoesNotContain("ad interstitial", RestartAt(90f));
        Assert.Contains(Menu + "MenuButtons/NoAds [button, off]", Play.Run("wait 1", "screen"));
        // A fresh launch with --no-ads: while MoPub.NoAds is set, requests load nothing, so the
        // restart at 30 s has no ad to show.
        Play.Start("--no-ads");
        Assert.DoesNotContain("ad interstitial", RestartAt(30f)); // none was loaded
        MoPub.NoAds = false; // the ad service fills from the next request on
        // Clearing NoAds does not load an ad by itself, so the restart at 33 s still shows none,
        // while the one at 36 s does.
        Assert.DoesNotContain("ad interstitial", RestartAt(33f));
        Assert.Contains("ad interstitial", RestartAt(36f)); // the ads that were not shown do not count for the interval
    }

    [Fact]
    public void Upgrades_GetUpgradeWithIdGivesFirstEntryWithThatIdOrNull()
    {
        var manager = new GameObject("Upgrades").AddComponent<UpgradeManager>();
        manager.UpgradeInfo = new ReorderableUpgradeList();
        // Ids 4, 7, 7: the lookup returns list entry 1, the first 7, not entry 2, and the absent
        // id 5 gives null.
        foreach (int id in new[] { 4, 7, 7 })
            manager.UpgradeInfo.List.Add(new UpgradeUserDetail { Setup = new UpgradeInfo { Id = id } });
        Assert.Same(manager.UpgradeInfo.List[1], manager.GetUpgradeWithId(7));
        Assert.Null(manager.GetUpgradeWithId(5));
    }

    [Fact]
    public void Difficulty_ZeroBelowStartCurveBetweenAndItsEndPastMax()
    {
        var difficulty = ScriptableObject.CreateInstance<BaseDifficultyScript>();
        difficulty.StartingLevel = 2;
        difficulty.MaxLevel = 6;
        difficulty.ValueCurve = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1f), new Keyframe(2, 5f));
        Assert.Equal(0f, difficulty.GetValue(1), 4); // below StartingLevel: 0, not the curve's start 0.2
        Assert.Equal(0.2f, difficulty.GetValue(2), 4);
        // Level 4 lies halfway from StartingLevel 2 to MaxLevel 6, so it reads the curve at 0.5,
        // just as level 2 reads it at 0 and gives 0.2.
        Assert.Equal(difficulty.ValueCurve.Evaluate(0.5f), difficulty.GetValue(4), 4);
        Assert.Equal(1f, difficulty.GetValue(30), 4); // past MaxLevel: the curve at t = 1, not beyond it
    }

    [Fact]
    public void RoadVertex_AddsPositionsAndConvertsToPositionAndIndex()
    {
        var a = new RoadVertex { Vertex = new Vector3(1, 2, 3), Normal = Vector3.up, Index = 7 };
        var b = new RoadVertex { Vertex = new Vector3(10, 20, 30), Index = 9 };
        // Addition sums only the positions, 1+10, 2+20 and 3+30; the implicit conversions then
        // give a's position and its Index 7.
        Assert.Equal(new Vector3(11, 22, 33), a + b);
        Vector3 position = a;
        int index = a;
        Assert.Equal(new Vector3(1, 2, 3), position);
        Assert.Equal(7, index);
    }
}
