/*
 * Drives the ad SDK: Start initialises it and requests one ad of each kind, each closed rewarded
 * video requests the next one, and each shown interstitial is followed at once by a new request.
 */
using GarnoNo;
using UnityEngine;

/// <summary>
/// Starts the ad SDK and requests rewarded videos and interstitials; a loaded interstitial shows the remote-config interval
/// after the last one, never after a no-ads purchase.
/// </summary>
public class AdsManager : MonoSingleton<AdsManager>
{
    [SerializeField] private string rewardedAdUnitId;
    [SerializeField] private string interstitialAdUnitId;

    /// <summary>
    /// Static, so the spacing holds across instances; starting at 0, the first interstitial waits
    /// until Time.time reaches the interval.
    /// </summary>
    private static float lastInterstitialTime;

    private void Start()
    {
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosed;
        MoPub.InitializeSdk();
        MoPub.RequestRewardedVideo(rewardedAdUnitId);
        MoPub.RequestInterstitialAd(interstitialAdUnitId);
    }

    private void OnDestroy()
    {
        // The event is static, so without this a destroyed manager would still be called.
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosed;
    }

    private void OnRewardedVideoClosed(string adUnitId)
    {
        MoPub.RequestRewardedVideo(rewardedAdUnitId);
    }

    public bool CanShowRewarded()
    {
        return MoPub.HasRewardedVideo(rewardedAdUnitId);
    }

    public void ShowRewarded()
    {
        MoPub.ShowRewardedVideo(rewardedAdUnitId);
    }

    public void ShowInterstitialIfDue()
    {
        // With an interval of 30 and the last ad at 10, a call at 35 returns, since 25 is under
        // 30.
        if (!PurchaseManager.Instance.HasAds || !MoPub.HasInterstitialAd(interstitialAdUnitId) || Time.time - lastInterstitialTime < FirebaseManager.Instance.GetAdsInterval())
            return;

        lastInterstitialTime = Time.time;
        MoPub.ShowInterstitialAd(interstitialAdUnitId);
        MoPub.RequestInterstitialAd(interstitialAdUnitId);
    }
}
