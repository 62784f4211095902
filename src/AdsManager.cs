using GarnoNo;
using UnityEngine;

/// <summary>
/// Rewarded videos and interstitials; interstitials keep the remote-config interval apart and stop after a no-ads purchase.
/// </summary>
public class AdsManager : MonoSingleton<AdsManager>
{
    [SerializeField] private string rewardedAdUnitId;
    [SerializeField] private string interstitialAdUnitId;

    private static float lastInterstitialTime;

    private void Start()
    {
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosed;
        MoPub.RequestRewardedVideo(rewardedAdUnitId);
    }

    private void OnDestroy()
    {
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
        if (!PurchaseManager.Instance.HasAds || Time.time - lastInterstitialTime < FirebaseManager.Instance.GetAdsInterval())
            return;

        lastInterstitialTime = Time.time;
        MoPub.ShowInterstitialAd(interstitialAdUnitId);
    }
}
