/*
 * Asset describing one purchasable ball. It derives the ball's market state from the selected-ball
 * id, its unlock type and per-id PlayerPrefs flags, and it stores unlocks and watched-video counts
 * in PlayerPrefs.
 */
using UnityEngine;
using GarnoNo;

public class BallType : ScriptableObject
{
    public Sprite MarketIcon;
    public Mesh Mesh;
    public int Price;
    public int VideoWatchPrice;
    public int Id;
    public UnlockType UnlockType;

    public MarketState State
    {
        get
        {
            // A selected id of -1 means no ball has been chosen yet, so the ball with the Waffle
            // unlock type counts as selected.
            if (SJUserDataManager.Instance.SelectedBall == Id || (SJUserDataManager.Instance.SelectedBall == -1 && UnlockType == UnlockType.Waffle))
                return MarketState.Selected;
            else if (IsUnlocked)
                return MarketState.Unlocked;
            else
            {
                switch (UnlockType)
                {
                    case UnlockType.Ruby: return MarketState.Buy;
                    case UnlockType.Video: return MarketState.Watch;
                    case UnlockType.FollowBelvotec: return MarketState.FollowBelvotec;
                    case UnlockType.FollowRuby: return MarketState.FollowRuby;

                    default:
                        Debug.LogError("Unknown state in BallType.State, assuming it is unlocked...");
                        return MarketState.Unlocked;
                }
            }
        }
    }

    /// <summary>
    /// Both keys are built from Id, so two assets sharing an Id also share their unlock and video
    /// progress; Id 3 gives UnlockedBall3.
    /// </summary>
    string unlockedKey { get { return string.Format("UnlockedBall{0}", Id); } }
    string watchedVideosKey { get { return string.Format("WatchedBall{0}", Id); } }

    public bool IsUnlocked
    {
        get
        {
            // Waffle balls are unlocked without any stored flag.
            if (UnlockType == UnlockType.Waffle)
                return true;

            return PlayerPrefs.GetInt(unlockedKey, 0) == 1;
        }
    }

    /// <summary>
    /// Currency is rounded before the comparison, so with Price 10 a balance of 9.6 rounds to 10
    /// and is enough.
    /// </summary>
    public bool CanAfford { get { return Price <= Mathf.RoundToInt(SJUserDataManager.Instance.Currency); } }

    public int WatchedVideos
    {
        get { return PlayerPrefs.GetInt(watchedVideosKey, 0); }
        set { PlayerPrefs.SetInt(watchedVideosKey, value); }
    }

    public void UnlockBall() { PlayerPrefs.SetInt(unlockedKey, 1); }
}
