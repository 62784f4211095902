/*
 * Checks the game's rules through the Play helper. Each test restarts as a fresh process with
 * Play.Start, optionally seeding PlayerPrefs first, then drives the scene with text commands
 * through Play.Run. It asserts on printed lines, on the "screen" dump, or on objects fetched with
 * Host.Find. Market tests build ball and road assets in memory and read their State and CanAfford.
 * Gameplay tests tap, wait and report hits on pooled rings, spheres and obstacles, relying on
 * Play.Start to reset the shared static state between tests.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Path prefixes that the screen dump puts before each element; joined with an element name
    /// they give the exact lines the tests look for.
    /// </summary>
    const string Menu = "Canvas/SafeArea/StartMenu/", Top = "Canvas/SafeArea/TopBar/", Settings = "Canvas/Popups/PopupSettings/";
    /// <summary>
    /// The full screen line for the market button's "!" badge, checked only for presence or
    /// absence.
    /// </summary>
    const string Badge = Menu + "MenuButtons/Market/Badge/Label: !";

    /// <summary>
    /// Builds an in-memory ball asset with a fixed Id of 9, so tests vary only its unlock type and
    /// price.
    /// </summary>
    static BallType Ball(UnlockType type, int price = 0)
    {
        var ball = ScriptableObject.CreateInstance<BallType>();
        ball.UnlockType = type;
        ball.Id = 9;
        ball.Price = price;
        return ball;
    }

    /// <summary>
    /// The id is a parameter because a road's state depends on which id is saved as selected or
    /// unlocked.
    /// </summary>
    static RoadPattern Road(UnlockType type, int id = 9, int price = 0)
    {
        var road = ScriptableObject.CreateInstance<RoadPattern>();
        road.UnlockType = type;
        road.Id = id;
        road.Price = price;
        return road;
    }

    [Fact]
    public void MarketState_UnlockTypeUnknownToItsKind_IsUnlockedAndReported()
    {
        Play.Start();
        // None is outside the ball unlock types and Waffle is outside the road ones, so both fall
        // back to Unlocked and each logs once, giving the two lines counted below.
        Assert.Equal(MarketState.Unlocked, Ball(UnlockType.None).State);
        Assert.Equal(MarketState.Unlocked, Road(UnlockType.Waffle).State);
        Assert.Equal(2, Play.Out.Count(l => l.StartsWith("log Unknown state")));
    }

    [Fact]
    public void RoadState_ChosenIsSelected_FreeOrUnlockedIsUnlockedAndKept()
    {
        // The saved selected road is 3, so only the road built with id 3 reports Selected,
        // whatever its Video unlock type.
        Play.Start(saved: () => PlayerPrefs.SetInt("SelectedRoad", 3));
        Assert.Equal(MarketState.Selected, Road(UnlockType.Video, 3).State);
        Assert.Equal(MarketState.Unlocked, Road(UnlockType.None).State);
        // The unlock is made through one instance and read through a new one with the same id, so
        // it must be kept outside the asset.
        Road(UnlockType.FollowRuby, 5).UnlockRoad();
        Assert.Equal(MarketState.Unlocked, Road(UnlockType.FollowRuby, 5).State);
        // Road 6 was never unlocked, so its own unlock type shows through as the state.
        Assert.Equal(MarketState.FollowBelvotec, Road(UnlockType.FollowBelvotec, 6).State);
        Assert.DoesNotContain(Play.Out, l => l.StartsWith("log Unknown state"));
    }

    [Theory]
    [InlineData(49.4f, false)]
    [InlineData(49.6f, true)]
    public void CanAfford_RoundsGemsToNearestWhole(float gems, bool affordable)
    {
        // With a price of 50, 49.4 rounds to 49 and cannot pay, while 49.6 rounds to 50 and can.
        Play.Start(saved: () => PlayerPrefs.SetFloat("Currency", gems));
        Assert.Equal(affordable, Ball(UnlockType.Ruby, price: 50).CanAfford);
        Assert.Equal(affordable, Road(UnlockType.Ruby, price: 50).CanAfford);
    }

    [Theory]
    [InlineData(2, "GOOD!", "MediumImpact")]
    [InlineData(3, "GREAT!", "HeavyImpact")]
    [InlineData(4, "PERFECT!", "HeavyImpact")]
    [InlineData(5, "AWESOME!", "HeavyImpact")]
    [InlineData(6, "INCREDIBLE!", "HeavyImpact")]
    [InlineData(7, "EXCELLENT!", "HeavyImpact")]
    public void Combo_WordHapticAndPointsFollowPerfectCount(int count, string word, string haptic)
    {
        Play.Start();
        Play.Run("tap", "wait 1");
        // Presetting the combo to count - 1 makes this sphere the count-th in a row. For example,
        // count 3 presets 2, and the hit then gives "GREAT!", a heavy impact, +3 points and a
        // score of 3.
        GameManager.Instance.perfectPoints = count - 1;
        Assert.Equal(new[] { "haptic " + haptic }, Play.Run("hit Pool/Ring#1/Sphere").Where(l => l.StartsWith("haptic")));
        var screen = Play.Shown();
        Assert.Contains(Top + "Perfect: " + word, screen);
        Assert.Contains(Top + "Points: +" + count, screen);
        Assert.Contains(Top + "Score: " + count, screen);
    }

    [Fact]
    public void MissedSphere_ResetsComboAndRingNote()
    {
        Play.Start();
        Play.Run("tap", "wait 1");
        // Two sphere-then-ring passes in a row raise the ring note from 1 to 1.1.
        var before = Play.Run("hit Pool/Ring#1/Sphere", "hit Pool/Ring#1", "hit Pool/Ring#2/Sphere", "hit Pool/Ring#2");
        Assert.Equal(new[] { "sound RingPassed 1", "sound RingPassed 1.1" }, before.Where(l => l.StartsWith("sound RingPassed")));
        // Passing ring 3 without taking its sphere plays the break sound.
        Assert.Contains("sound Break 1", Play.Run("hit Pool/Ring#3"));
        // After the miss the combo starts over, giving a light haptic, pitch 1, "NICE!" and +1.
        var after = Play.Run("hit Pool/Ring#4/Sphere", "hit Pool/Ring#4");
        Assert.Contains("haptic LightImpact", after);
        Assert.Contains("sound RingPassed 1", after);
        var screen = Play.Shown();
        Assert.Contains(Top + "Perfect: NICE!", screen);
        Assert.Contains(Top + "Points: +1", screen);
        Assert.Contains(Top + "Score: 8", screen);
    }

    [Fact]
    public void ContinueOffer_OnlyOnFirstDeathOfRun()
    {
        Play.Start();
        // The first death is revived by accepting the continue offer.
        Play.Run("tap", "wait 1", "hit Pool/Ring#1", "hit Pool/Obstacle#1", "wait 1", "press Canvas/Continue/Continue", "wait 0.5");
        // A second death in the same run skips the offer and ends the game. Two of the six rings
        // were passed, so the completion shows 33%.
        Play.Run("tap", "hit Pool/Ring#2", "hit Pool/Obstacle#2", "wait 0.3");
        var screen = Play.Shown();
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/Continue/"));
        Assert.Contains("Canvas/EndGame/Score: 2", screen);
        Assert.Contains("Canvas/EndGame/Percent: %33 Completed", screen);
        Assert.Contains("gems 0, best 2, road 1, games 0", screen);
    }

    [Fact]
    public void Revive_RewardArrivingAfterClose_StillRevives()
    {
        // The revive must wait for both the close event and the reward event; the loading popup
        // stays up between them.
        Play.Start("--no-ads");
        Play.Run("tap", "wait 1", "hit Pool/Obstacle#1", "wait 1");
        Play.Raise("RaiseClosed", "rewarded");
        Play.Run("wait 0.5");
        Assert.Contains("popup PopupLoading", Play.Shown());
        Play.Raise("RaiseReceivedReward", "rewarded", "", 1f);
        Play.Run("wait 0.5");
        var screen = Play.Shown();
        Assert.DoesNotContain("popup PopupLoading", screen);
        Assert.Contains(Top + "TapToContinue: TAP TO CONTINUE", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/Continue/") || l.StartsWith("Canvas/EndGame/"));
    }

    [Fact]
    public void ContinueOffer_DeclinedWhenCountdownRunsOut()
    {
        Play.Start();
        // Five seconds after the death the offer is still showing. One of six rings passed is
        // 16.67%, shown as 16.
        Play.Run("tap", "wait 1", "hit Pool/Ring#1", "hit Pool/Obstacle#1", "wait 5");
        Assert.Contains("Canvas/Continue/Percent: %16 Completed", Play.Shown());
        // One more second lets the countdown run out, which counts as declining.
        Play.Run("wait 1");
        var screen = Play.Shown();
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/Continue/"));
        Assert.Contains("Canvas/EndGame/Score: 1", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/EndGame/ExtraGems")); // not the 3rd game
        Assert.Contains("gems 0, best 1, road 1, games 0", screen);
    }

    [Fact]
    public void RoadFinish_HalfTheBonusSpheres_IsGreatWithNormalGemsAndNoExtraOfferOnOtherGames()
    {
        Play.Start();
        Play.Run("tap", "wait 1");
        Play.Run(Play.AllRings);
        // Three bonus spheres are taken, which the test name counts as half of them, and the
        // finish is graded GREAT.
        Play.Run("wait 1", "hit Pool/BonusRing#1/Sphere", "hit Pool/BonusRing#2/Sphere", "hit Pool/BonusRing#3/Sphere", "wait 7");
        Assert.Equal("+20", Host.Find("Canvas/Bullseye/GREAT/Points").GetComponent<TextMeshProUGUI>().text); // x2
        var screen = Play.Shown();
        Assert.Contains("Canvas/LevelFinish/ScorePanel/Score: 32", screen);
        Assert.Contains("Canvas/LevelFinish/Gems: +25", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/LevelFinish/ExtraGems"));
        // Finishing advances the road to 2 and saves the 25 gems.
        Assert.Contains("gems 25, best 32, road 2, games 0", screen);
    }

    [Fact]
    public void BonusRing_SteersTheBallOnlyWhileItsSphereIsActive()
    {
        Play.Start();
        Play.Run("tap", "wait 1");
        Play.Run(Play.AllRings);
        // Only ring 2's sphere is taken, so ring 3's sphere is still active when the ball reaches
        // it.
        Play.Run("wait 1", "hit Pool/BonusRing#2/Sphere");
        foreach (string ring in new[] { "Pool/BonusRing#2", "Pool/BonusRing#3" })
            Host.Find(ring).transform.position += new Vector3(1, 0, 0); // off the ball's lane, as on a curve
        Transform ball = Host.Find("Ball").transform;
        // With its sphere gone, ring 2 leaves the ball on x = 0 even though the ring is off to the
        // side.
        Play.Run("hit Pool/BonusRing#2", "wait 0.3");
        Assert.Equal(0f, ball.position.x, 3);
        // Ring 3's active sphere pulls the ball past x = 0.5 toward the ring at x = 1 within 0.3
        // seconds.
        Play.Run("hit Pool/BonusRing#3", "wait 0.3");
        Assert.True(ball.position.x > 0.5f);
    }

    [Fact]
    public void DeadBall_TakesNoSphereAndPassesNoRing()
    {
        Play.Start();
        // The ball dies before any ring, so the hits that follow must leave the sphere in place
        // and the score at 0.
        Play.Run("tap", "wait 1", "hit Pool/Obstacle#1");
        var touched = Play.Run("hit Pool/Ring#1/Sphere", "hit Pool/Ring#1");
        Assert.DoesNotContain(touched, l => l.StartsWith("haptic") || l.StartsWith("sound RingPassed"));
        Assert.NotNull(Host.Find("Pool/Ring#1/Sphere"));
        Assert.Equal(0, GameManager.Instance.Score);
    }

    [Fact]
    public void ShopBadge_ShowsOnceGemsRise()
    {
        Play.Start();
        Play.Run("wait 1");
        Assert.DoesNotContain(Badge, Play.Shown());
        // Gems are set straight on the user data; the badge appears only after the next update.
        SJUserDataManager.Instance.Currency = 75;
        Assert.Contains(Badge, Play.Run("wait 0.1", "screen"));
    }

    [Fact]
    public void MutedSoundAndDisabledHaptics_StayOffAndAreKept()
    {
        Play.Start();
        // Sound and haptics are switched off in settings, then Launch restarts with the saved data
        // kept.
        Play.Run("wait 1", "press " + Menu + "Settings", "wait 0.2", "press " + Settings + "Sound", "wait 0.2", "press " + Settings + "Haptics", "wait 0.2", "press " + Settings + "Close");
        Play.Launch();
        var played = Play.Run("wait 1", "tap", "wait 1", "hit Pool/Ring#1/Sphere", "hit Pool/Ring#1", "hit Pool/Obstacle#1", "wait 2", "press Canvas/Continue/NoThanks", "wait 1");
        Assert.DoesNotContain(played, l => l.StartsWith("sound ") || l.StartsWith("haptic "));
        Play.Run("tap", "wait 1", "press " + Menu + "Settings", "wait 0.2");
        Assert.DoesNotContain(Settings + "Consent [button]", Play.Shown()); // no GDPR here
        // After a full run and a relaunch, the toggles' animators still show both settings off.
        Assert.False(Host.Find(Settings + "Sound").GetComponent<Animator>().GetBool("IsActive"));
        Assert.False(Host.Find(Settings + "Haptics").GetComponent<Animator>().GetBool("IsActive"));
    }
}
