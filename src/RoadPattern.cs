/*
 * Describes one road skin sold in the market as an asset: its textures and icon for display, plus
 * its price and unlock rule. Its market state is worked out on each read from the user's selected
 * road and from PlayerPrefs entries keyed by Id, so unlock and watched-video progress persist per
 * Id.
 */
using GarnoNo;
using UnityEngine;


public enum MarketState { Selected, Unlocked, Buy, Watch, FollowBelvotec, FollowRuby }
public enum UnlockType { None, Ruby, Video, FollowBelvotec, FollowRuby, Waffle }


[System.Serializable]
public class RoadPatternReorderable : ReorderableList<RoadPattern> { }
public class RoadPattern : ScriptableObject
{
    #region Unity Content
    public Texture2D RoadTexture;
    public Texture2D EndRoadTexture;

    public Sprite MarketIcon;
    #endregion

    #region Public Data

    public int Id;
    public int Price;
    public int VideoWatchPrice;
    public UnlockType UnlockType;

    public MarketState State
    {
        get
        {
            // Selected is checked first. It applies when the user's SelectedRoad matches this Id,
            // or when nothing is selected yet (-1) and the pattern needs no unlock. In that second
            // case every free pattern reports Selected.
            if (SJUserDataManager.Instance.SelectedRoad == Id || (SJUserDataManager.Instance.SelectedRoad == -1 && UnlockType == UnlockType.None))
                return MarketState.Selected;

            if (IsUnlocked)
                return MarketState.Unlocked;

            // Only locked patterns reach here. Waffle has no case, so it falls to the default.
            switch (UnlockType)
            {
                case UnlockType.Ruby:
                    return MarketState.Buy;
                case UnlockType.Video:
                    return MarketState.Watch;
                case UnlockType.FollowBelvotec:
                    return MarketState.FollowBelvotec;
                case UnlockType.FollowRuby:
                    return MarketState.FollowRuby;
                default:
                    Debug.LogError("Unknown state in RoadType.State, assuming it is unlocked...");
                    return MarketState.Unlocked;
            }
        }
    }

    private string unlockedKey
    {
        // Id 3 gives the key UnlockedRoad3, so patterns sharing an Id also share the unlock flag.
        get { return string.Format("UnlockedRoad{0}", Id); }
    }

    private string watchedVideosKey
    {
        get { return string.Format("WatchedRoad{0}", Id); }
    }

    public bool IsUnlocked
    {
        get
        {
            if (UnlockType == UnlockType.None)
                return true;
            else
                return PlayerPrefs.GetInt(unlockedKey, 0) == 1;
        }
    }

    public bool CanAfford
    {
        get
        {
            // Currency is rounded before the comparison, so a Currency of 99.6 becomes 100 and a
            // Price of 100 counts as affordable.
            return Price <= Mathf.RoundToInt(SJUserDataManager.Instance.Currency);
        }
    }

    public int WatchedVideos
    {
        get { return PlayerPrefs.GetInt(watchedVideosKey, 0); }
        set { PlayerPrefs.SetInt(watchedVideosKey, value); }
    }
    #endregion

    #region Public Methods

    public void UnlockRoad()
    {
        // Writes the flag that IsUnlocked reads; no currency is deducted here.
        PlayerPrefs.SetInt(unlockedKey, 1);
    }
    #endregion
}
