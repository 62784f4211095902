/*
 * Grants 100 gems for watching a rewarded video and plays a collection animation. Pressing the
 * button shows the ad and subscribes to the reward and close events; hasListenersAttached blocks a
 * second request while these are attached, and RemoveEvents clears it. The watched flag, set by
 * the reward event, decides on close whether GiveReward runs at once or after AdChecker waits for
 * a late reward.
 */
using System.Collections;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;

public class ExtraGemsHandler : RGMonoBehaviour {
    private bool watched;
    private bool hasListenersAttached;

    [SerializeField]
    private GameObject extraGemsVisual;
    [SerializeField]
    private GameObject plusHundredVisual;
    [SerializeField]
    private ParticleSystem rubyParticles;
    [SerializeField]
    private ParticleSystem rubySparkles;
    [SerializeField]
    private PopupLoading loadingPopupTemplate;
    private PopupLoading loadingPopup;

    public void OnExtraGemsButtonPressed() {
        // Nothing happens when no rewarded ad is ready or an earlier request is still waiting on
        // its events.
        if (!MonoSingleton<AdsManager>.Instance.CanShowRewarded() || hasListenersAttached) {
            return;
        }
        MonoSingleton<AdsManager>.Instance.ShowRewarded();
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        hasListenersAttached = true;
    }

    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount) {
        watched = true;
    }

    /// <summary>
    /// If the close event comes before the reward event, a loading popup covers a wait of up to 2
    /// seconds for the reward.
    /// </summary>
    void OnRewardedVideoClosedEvent(string adUnitId) {
        if (watched) {
            GiveReward();
        } else {
            ShowLoadingPopup();
            StartCoroutine(AdChecker());
        }
    }

    private IEnumerator AdChecker() {
        var timer = 0f;
        while (timer < 2f) {
            timer += TimeManager.DeltaTime;
            if (watched) {
                break;
            }
            yield return null;
        }
        HideLoadingPopup();
        // Listeners are removed after the wait whether or not the reward came, which ends this
        // request.
        RemoveEvents();
        if (watched) {
            GiveReward();
        }
    }

    private void OnDisable() {
        RemoveEvents();
    }

    private void RemoveEvents() {
        if (!hasListenersAttached) { return; }
        Debug.Log("EVENTS REMOVED");
        hasListenersAttached = false;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
    }

    public void GiveReward() {
        // Removes the listeners and clears the flag before crediting gems, so later ad events
        // cannot grant the reward again.
        RemoveEvents();
        watched = false;
        SJUserDataManager.Instance.Currency += 100;
        StartCoroutine(PlayCollectGemsAnimation());
    }

    /// <summary>
    /// Scales the extra-gems visual to zero and floats the +100 label upward while fading and
    /// rocking it. The label rises 0.03 units per frame; after the first 0.75 of its 1.5 seconds
    /// its alpha drops by 0.075 per frame, reaching zero about 14 frames later. The rotation
    /// ping-pongs between 0 and -10 degrees, one swing per half second of Time.time.
    /// </summary>
    private IEnumerator PlayCollectGemsAnimation() {
        rubyParticles.Play();
        rubySparkles.Stop();
        SoundManager.PlaySound(AudioTypes.RubyGained, 1f);
        iTween.ScaleTo(extraGemsVisual, iTween.Hash("scale", Vector3.zero , "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        plusHundredVisual.SetActive(true);
        iTween.ScaleFrom(plusHundredVisual, iTween.Hash("scale", Vector3.zero, "time", 0.3f));
        var cg = plusHundredVisual.GetComponent<CanvasGroup>();
        var plusHundredAnimTime = 1.5f;
        var ascendSpeed = 0.03f;
        var fadeSpeed = 0.075f;
        var currentTime = 0f;
        var fromRotation = 0f;
        var toRotation = -10f;
        var rotSpeed = 2f;
        while (currentTime < plusHundredAnimTime) {
            currentTime += TimeManager.DeltaTime;

            plusHundredVisual.transform.Translate(0, ascendSpeed, 0);
            if (currentTime > plusHundredAnimTime / 2) {
                cg.alpha -= fadeSpeed;
            }
            float t = Mathf.PingPong(Time.time * rotSpeed, 1);
            plusHundredVisual.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(fromRotation, toRotation, t));
            yield return null;
        }
    }

    private void ShowLoadingPopup() {
        if (loadingPopup) { return; }
        loadingPopup = Instantiate(loadingPopupTemplate);
        MonoSingleton<PopupManager>.Instance.Show(loadingPopup, 0, false);
    }

    private void HideLoadingPopup() {
        if (!loadingPopup) { return; }
        loadingPopup.Close(0);
        loadingPopup = null;
    }
}
