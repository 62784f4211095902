using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
    const string Menu = "Canvas/SafeArea/StartMenu/", Top = "Canvas/SafeArea/TopBar/", Settings = "Canvas/Popups/PopupSettings/";
    const string Badge = Menu + "MenuButtons/Market/Badge/Label: !";

    static BallType Ball(UnlockType type, int id = 9, int price = 0)
    {
        var ball = ScriptableObject.CreateInstance<BallType>();
        ball.UnlockType = type;
        ball.Id = id;
        ball.Price = price;
        return ball;
    }

    static RoadPattern Road(UnlockType type, int id = 9, int price = 0)
    {
        var road = ScriptableObject.CreateInstance<RoadPattern>();
        road.UnlockType = type;
        road.Id = id;
        road.Price = price;
        return road;
    }

    [Theory]
    [InlineData(UnlockType.Waffle, MarketState.Selected, MarketState.Unlocked)] // the free default ball; unknown to roads
    [InlineData(UnlockType.None, MarketState.Unlocked, MarketState.Selected)] // the free default road; unknown to balls
    [InlineData(UnlockType.Ruby, MarketState.Buy, MarketState.Buy)]
    [InlineData(UnlockType.Video, MarketState.Watch, MarketState.Watch)]
    [InlineData(UnlockType.FollowBelvotec, MarketState.FollowBelvotec, MarketState.FollowBelvotec)]
    [InlineData(UnlockType.FollowRuby, MarketState.FollowRuby, MarketState.FollowRuby)]
    public void MarketState_NothingChosenYet_FollowsUnlockType(UnlockType type, MarketState ball, MarketState road)
    {
        Play.Start();
        Assert.Equal(ball, Ball(type).State);
        Assert.Equal(road, Road(type).State);
        Assert.Equal(type == UnlockType.Waffle || type == UnlockType.None, Play.Out.Any(l => l.StartsWith("log Unknown state"))); // the unknown type is reported
    }

    [Fact]
    public void MarketState_ChosenIsSelected_FreeOrUnlockedIsUnlockedAndKept()
    {
        Play.Start(saved: () => { PlayerPrefs.SetInt("SelectedBall", 3); PlayerPrefs.SetInt("SelectedRoad", 3); });
        Assert.Equal(MarketState.Selected, Ball(UnlockType.Ruby, 3).State);
        Assert.Equal(MarketState.Selected, Road(UnlockType.Video, 3).State);
        Assert.Equal(MarketState.Unlocked, Ball(UnlockType.Waffle).State);
        Assert.Equal(MarketState.Unlocked, Road(UnlockType.None).State);
        Ball(UnlockType.Ruby, 5).UnlockBall();
        Road(UnlockType.FollowRuby, 5).UnlockRoad();
        Assert.Equal(MarketState.Unlocked, Ball(UnlockType.Ruby, 5).State);
        Assert.Equal(MarketState.Unlocked, Road(UnlockType.FollowRuby, 5).State);
        Assert.Equal(MarketState.Buy, Road(UnlockType.Ruby, 6).State);
        Assert.DoesNotContain(Play.Out, l => l.StartsWith("log Unknown state"));
    }

    [Theory]
    [InlineData(49.4f, false)]
    [InlineData(49.6f, true)]
    public void CanAfford_RoundsGemsToNearestWhole(float gems, bool affordable)
    {
        Play.Start(saved: () => PlayerPrefs.SetFloat("Currency", gems));
        Assert.Equal(affordable, Ball(UnlockType.Ruby, price: 50).CanAfford);
        Assert.Equal(affordable, Road(UnlockType.Ruby, price: 50).CanAfford);
    }

    [Theory]
    [InlineData(1, "NICE!", "LightImpact")]
    [InlineData(2, "GOOD!", "MediumImpact")]
    [InlineData(3, "GREAT!", "HeavyImpact")]
    [InlineData(4, "PERFECT!", "HeavyImpact")]
    [InlineData(5, "AWESOME!", "HeavyImpact")]
    [InlineData(6, "INCREDIBLE!", "HeavyImpact")]
    [InlineData(8, "EXCELLENT!", "HeavyImpact")]
    public void Combo_WordHapticAndPointsFollowPerfectCount(int count, string word, string haptic)
    {
        Play.Start();
        Play.Run("tap", "wait 1");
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
        var before = Play.Run("hit Pool/Ring#1/Sphere", "hit Pool/Ring#1", "hit Pool/Ring#2/Sphere", "hit Pool/Ring#2");
        Assert.Equal(new[] { "sound RingPassed 1", "sound RingPassed 1.1" }, before.Where(l => l.StartsWith("sound RingPassed")));
        Assert.Contains("sound Break 1", Play.Run("hit Pool/Ring#3"));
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
        Play.Run("tap", "wait 1", "hit Pool/Ring#1", "hit Pool/Obstacle#1", "wait 1", "press Canvas/Continue/Continue", "wait 0.5");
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
        Play.Run("tap", "wait 1", "hit Pool/Ring#1", "hit Pool/Obstacle#1", "wait 5");
        Assert.Contains("Canvas/Continue/Percent: %16 Completed", Play.Shown());
        Play.Run("wait 1");
        var screen = Play.Shown();
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/Continue/"));
        Assert.Contains("Canvas/EndGame/Score: 1", screen);
        Assert.Contains("gems 0, best 1, road 1, games 0", screen);
    }

    [Theory]
    [InlineData("5", "BULLSEYE", "+30", 37, 50)] // the final sphere: x3 and the bullseye gems
    [InlineData("1 2 3", "GREAT", "+20", 32, 25)] // half the bonus spheres, no bullseye: x2 and the normal gems
    public void RoadFinish_BullseyeAgainstNormal_GivesItsMultiplierAndGems(string spheres, string grade, string bonus, int score, int gems)
    {
        Play.Start();
        Play.Run("tap", "wait 1");
        Play.Run(Play.AllRings);
        Play.Run("wait 1");
        Play.Run(spheres.Split(' ').Select(i => "hit Pool/BonusRing#" + i + "/Sphere").ToArray());
        Play.Run("wait 7");
        Assert.Equal(bonus, Host.Find("Canvas/Bullseye/" + grade + "/Points").GetComponent<TextMeshProUGUI>().text);
        var screen = Play.Shown();
        Assert.Contains("Canvas/LevelFinish/ScorePanel/Score: " + score, screen);
        Assert.Contains("Canvas/LevelFinish/Gems: +" + gems, screen);
        Assert.Contains($"gems {gems}, best {score}, road 2, games 0", screen);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void ExtraGemsOffer_OnEveryThirdGame(int gamesPlayed, bool offered)
    {
        Play.Start(saved: () => PlayerPrefs.SetInt("GameCount", gamesPlayed));
        Play.Run("tap", "wait 1", "hit Pool/Obstacle#1", "wait 1", "press Canvas/Continue/NoThanks", "wait 1");
        Assert.Equal(offered, Play.Shown().Contains("Canvas/EndGame/ExtraGems/Watch [button]"));
    }

    [Fact]
    public void ShopBadge_FollowsCurrencyUpAndDown()
    {
        const string Market = "Canvas/Popups/PopupMarket/";
        Play.Start();
        Play.Run("wait 1");
        Assert.DoesNotContain(Badge, Play.Shown());
        SJUserDataManager.Instance.Currency = 75;
        Assert.Contains(Badge, Play.Run("wait 0.1", "screen"));
        Play.Run("press " + Menu + "MenuButtons/Market", "wait 0.2", "press " + Market + "Balls/Content/BallItem#2", "wait 0.2", "press " + Market + "Close", "wait 0.3");
        var screen = Play.Shown();
        Assert.Contains("gems 25, best 0, road 1, games 0", screen);
        Assert.DoesNotContain(Badge, screen);
    }

    [Fact]
    public void MutedSoundAndDisabledHaptics_StayOffAndAreKept()
    {
        Play.Start();
        Play.Run("wait 1", "press " + Menu + "Settings", "wait 0.2", "press " + Settings + "Sound", "wait 0.2", "press " + Settings + "Haptics", "wait 0.2", "press " + Settings + "Close");
        Play.Launch();
        var played = Play.Run("wait 1", "tap", "wait 1", "hit Pool/Ring#1/Sphere", "hit Pool/Ring#1", "hit Pool/Obstacle#1", "wait 2", "press Canvas/Continue/NoThanks", "wait 1");
        Assert.DoesNotContain(played, l => l.StartsWith("sound ") || l.StartsWith("haptic "));
        Play.Run("tap", "wait 1", "press " + Menu + "Settings", "wait 0.2");
        Assert.False(Host.Find(Settings + "Sound").GetComponent<Animator>().GetBool("IsActive"));
        Assert.False(Host.Find(Settings + "Haptics").GetComponent<Animator>().GetBool("IsActive"));
    }
}
