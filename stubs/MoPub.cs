// Stand-in for the MoPub ads SDK (ads, rewarded video events, GDPR consent): no ad network; a requested ad loads on the next frame, a shown one "plays" at once and reports through the host output.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MoPub
{
    /// <summary>Host settings: no ad to show; GDPR applies to this user.</summary>
    public static bool NoAds;
    public static bool GdprApplies;

    internal static bool initialized;
    private static readonly HashSet<string> loaded = new HashSet<string>();

    public static void InitializeSdk()
    {
        initialized = true;
    }

    public static void RequestRewardedVideo(string adUnitId)
    {
        Request(adUnitId, MoPubManager.RaiseLoaded);
    }

    public static void RequestInterstitialAd(string adUnitId)
    {
        Request(adUnitId, null);
    }

    /// <summary>Before the SDK is started, or when the service has no ad, nothing loads; else the ad counts as loaded from the next frame.</summary>
    private static void Request(string adUnitId, Action<string> onLoaded)
    {
        if (!initialized || NoAds)
        {
            return;
        }
        NextFrame(() =>
        {
            loaded.Add(adUnitId);
            onLoaded?.Invoke(adUnitId);
        });
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return loaded.Contains(adUnitId);
    }

    public static bool HasInterstitialAd(string adUnitId)
    {
        return loaded.Contains(adUnitId);
    }

    /// <summary>The video plays at once: the reward and the close come on the next frame.</summary>
    public static void ShowRewardedVideo(string adUnitId)
    {
        if (!loaded.Remove(adUnitId))
        {
            NextFrame(() => MoPubManager.RaiseFailedToPlay(adUnitId, "no ad loaded"));
            return;
        }
        Engine.Output("ad rewarded");
        NextFrame(() =>
        {
            MoPubManager.RaiseReceivedReward(adUnitId, "", 1f);
            MoPubManager.RaiseClosed(adUnitId);
        });
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        if (loaded.Remove(adUnitId))
        {
            Engine.Output("ad interstitial");
        }
    }

    private static void NextFrame(Action action)
    {
        UnityMainThreadDispatcher.Instance().Enqueue(Run(action));
    }

    private static IEnumerator Run(Action action)
    {
        action();
        yield break;
    }
}

public static class MoPubManager
{
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;

    internal static void RaiseLoaded(string adUnitId) => OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    internal static void RaiseFailedToPlay(string adUnitId, string error) => OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, error);
    internal static void RaiseReceivedReward(string adUnitId, string label, float amount) => OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, label, amount);
    internal static void RaiseClosed(string adUnitId) => OnRewardedVideoClosedEvent?.Invoke(adUnitId);
}

public static class MoPubAndroid
{
    public static bool IsSdkInitialized => MoPub.initialized;
    public static bool? IsGdprApplicable => MoPub.GdprApplies;
}

public class CustomConsentDialogManager
{
    public static CustomConsentDialogManager Instance { get; } = new CustomConsentDialogManager();

    public void ShowConsentDialog()
    {
        Engine.Output("consent");
    }
}
