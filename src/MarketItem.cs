/*
 * Each subclass supplies state, price, video count, unlock and select from its own config, and
 * this base turns them into button text and tap actions. Every tap ends with Market.RefreshMarket,
 * so Market must be set first. Watching a rewarded video subscribes to the reward event for one
 * reward, and both the handler and CleanUp unsubscribe, so a released entry gets no later rewards.
 */
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One market entry: shows its config's icon and state, and its button acts on that state.
/// </summary>
public abstract class MarketItem : PoolableObject
{
    [SerializeField] protected Image icon;
    [SerializeField] protected TextMeshProUGUI stateText;
    [SerializeField] private string followBelvotecUrl;
    [SerializeField] private string followRubyUrl;

    public PopupMarket Market;

    protected abstract MarketState State { get; }
    protected abstract int Price { get; }
    protected abstract bool CanAfford { get; }
    protected abstract int WatchedVideos { get; set; }
    protected abstract int VideoWatchPrice { get; }
    protected abstract void Unlock();
    protected abstract void Select();

    public override void Init()
    {
    }

    public override void CleanUp()
    {
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnVideoWatched;
    }

    public virtual void RefreshUI()
    {
        switch (State)
        {
            case MarketState.Selected: stateText.text = "SELECTED"; break;
            case MarketState.Unlocked: stateText.text = "SELECT"; break;
            // In the Buy state the text is the price; in Watch it shows progress, e.g. WATCH 1/3.
            case MarketState.Buy: stateText.text = Price.ToString(); break;
            case MarketState.Watch: stateText.text = string.Format("WATCH {0}/{1}", WatchedVideos, VideoWatchPrice); break;
            // Any other state, the follow states included, reads FOLLOW.
            default: stateText.text = "FOLLOW"; break;
        }
    }

    public void OnButtonTap()
    {
        switch (State)
        {
            case MarketState.Buy:
                if (CanAfford)
                {
                    // Pays before unlocking, then selects the bought item at once; without enough
                    // currency the tap does nothing but refresh.
                    SJUserDataManager.Instance.Currency -= Price;
                    Unlock();
                    Select();
                }
                break;
            case MarketState.Watch:
                if (AdsManager.Instance.CanShowRewarded())
                {
                    MoPubManager.OnRewardedVideoReceivedRewardEvent += OnVideoWatched;
                    AdsManager.Instance.ShowRewarded();
                }
                break;
            // The follow states unlock as soon as the link is opened.
            case MarketState.FollowBelvotec:
                Application.OpenURL(followBelvotecUrl);
                Unlock();
                break;
            case MarketState.FollowRuby:
                Application.OpenURL(followRubyUrl);
                Unlock();
                break;
            case MarketState.Unlocked:
                Select();
                break;
        }
        Market.RefreshMarket();
    }

    private void OnVideoWatched(string adUnitId, string label, float amount)
    {
        // Unsubscribes first so that one reward counts once: with a price of 3 and 2 watched, this
        // reward makes 3 and unlocks.
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnVideoWatched;
        WatchedVideos++;
        if (WatchedVideos >= VideoWatchPrice)
            Unlock();
        Market.RefreshMarket();
    }
}
