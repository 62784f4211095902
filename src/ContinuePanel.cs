/*
 * Runs a timed offer to continue: Show pops in the UI elements, fades in the decline text and
 * starts a five-second countdown ring. Letting the countdown expire or pressing the decline button
 * fires OnContinueDeclined, while a rewarded video that grants its reward fires
 * OnContinueCompleted; each of these ends by deactivating the panel. Static rewarded-video events
 * reach handlers subscribed in OnEnable and removed in OnDisable, and these share state with the
 * coroutines through the willContinue, isAdInProgress, isCountdownEnded and didShowAd flags. The
 * countdown is paused while an ad is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using GarnoNo;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ContinuePanel : MonoBehaviour {
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private TextMeshProUGUI percentageText;
    [SerializeField]
    private TextMeshProUGUI noThanksButton;
    [SerializeField]
    private GameObject continueButton;
    [SerializeField]
    private Image countdownRing;
    [SerializeField]
    private PopupLoading loadingPopupTemplate;
    private PopupLoading loadingPopup;

    public UnityAction OnContinueDeclined;
    public UnityAction OnContinueCompleted;

    [SerializeField]
    private List<AnimatedTransformDetails> uiElements;
    private bool willContinue;
    private bool isAdInProgress;
    private bool isCountdownEnded;
    private bool didShowAd;

    /// <summary>
    /// Starts every pop-in element at zero scale and the decline text fully transparent, so Show's
    /// tweens animate them in from nothing, then hides the panel until Show is called.
    /// </summary>
    private void Start() {
        countdownRing.fillAmount = 1f;
        foreach(var element in uiElements) {
            element.Transform.localScale = Vector3.zero;
        }
        noThanksButton.color = noThanksButton.color.ChangeAlpha(0);
        gameObject.SetActive(false);
    }

    public void Show(int percentage) {
        gameObject.SetActive(true);
        // Clears the flags of any earlier showing, since a leftover willContinue or
        // isCountdownEnded would affect the new countdown. For percentage 73 the label below reads
        // "%73 Completed".
        willContinue = false;
        didShowAd = false;
        isCountdownEnded = false;
        percentageText.text = string.Format("%{0} Completed", percentage);
        canvasGroup.alpha = 1f;
        var time = 0.1f;
        foreach(var element in uiElements) {
            PopElementIn(element.Transform.gameObject, time, element.Delay);
        }
        NoThanksButtonFade();
        StartCoroutine(BeginCountdown(0.7f));
    }

    private void ContinueButtonMovement() {
        iTween.ScaleTo(continueButton, iTween.Hash("scale", Vector3.one * 1.05f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
    }

    private void NoThanksButtonFade() {
        // Waits 2 seconds, then raises the decline text's alpha from 0 to 1 over half a second;
        // iTween calls OnNoThanksButtonUpdate by name on this object for each step, so that string
        // must match the method name.
        iTween.ValueTo(noThanksButton.gameObject, iTween.Hash("name", "TaptoRestartIncrease", "from", 0f, "to", 1f, "delay", 2f, "onupdate", "OnNoThanksButtonUpdate", "onupdatetarget", this.gameObject, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine));
    }

    private void OnNoThanksButtonUpdate(float value) {
        noThanksButton.alpha = value;
    }

    private void PopSound() => SoundManager.PlaySound(AudioTypes.Pop);

    private void PopElementIn(GameObject element, float time, float delay) {
        iTween.ScaleTo(element, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "easetype", iTween.EaseType.easeOutBack, "time", time, "onstarttarget", gameObject, "onstart", "PopSound", "delay", delay));
    }

    /// <summary>
    /// Counts five seconds of TimeManager time while sweeping the ring from full to empty; at 2.5
    /// seconds fillAmount is 1 - 2.5 / 5 = 0.5. Neither timer advances while isAdInProgress is set,
    /// so the ring and the ticking freeze during an ad.
    /// </summary>
    private IEnumerator BeginCountdown(float delay) {
        yield return new WaitForSeconds(delay);
        ContinueButtonMovement();
        var timer = 0f;
        // The tick timer starts at 0.38 against a rate of 0.61, so the first tick plays after 0.23
        // seconds and then one every 0.61 seconds, alternating between the two PlaySound calls
        // below.
        var tickTockTimer = 0.38f;
        var tickTockRate = 0.61f;
        var tick = true;
        while (timer < 5f) {
            if (!isAdInProgress) {
                timer += TimeManager.DeltaTime;
                tickTockTimer += TimeManager.DeltaTime;
            }
            if (tickTockTimer >= tickTockRate) {
                tickTockTimer -= tickTockRate;
                if (tick) {
                    SoundManager.PlaySound(AudioTypes.ClockTick, 2f);
                } else {
                    SoundManager.PlaySound(AudioTypes.ClockTick, 1.5f);
                }
                tick = !tick;
            }
            countdownRing.fillAmount = 1f - timer / 5;
            if (isCountdownEnded) {
                break;
            }
            yield return null;
        }
        isCountdownEnded = false;
        if (OnContinueDeclined != null) {
            OnContinueDeclined();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Subscribes to the static rewarded-video events only while the panel is active; OnDisable
    /// removes the same three handlers, so a hidden panel ignores these events.
    /// </summary>
    public void OnEnable() {
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
    }

    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error) {
        isAdInProgress = false;
    }

    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount) {
        Debug.Log("ALEX Reward RECEIVED");
        willContinue = true;
    }

    /// <summary>
    /// The reward and close events can arrive in either order, so if no reward is recorded yet, a
    /// loading popup covers a wait of up to 2 seconds in AdChecker. Clearing isAdInProgress lets
    /// the countdown resume if no continue is granted.
    /// </summary>
    void OnRewardedVideoClosedEvent(string adUnitId) {
        Debug.Log("ALEX OnRewardedVideoClosedEvent");
        isAdInProgress = false;
        if (willContinue) {
            AdFinished();
        } else {
            ShowLoadingPopup();
            StartCoroutine(AdChecker());
        }
    }

    /// <summary>
    /// Used when no rewarded ad was ready: waits up to 3 seconds for OnRewardedLoaded to show one.
    /// If none appeared, it drops the load subscription, unpauses the countdown and declines as if
    /// the player had pressed the decline button.
    /// </summary>
    private IEnumerator WaitToShowAds() {
        var timer = 0f;
        while (timer < 3f) {
            timer += TimeManager.DeltaTime;
            if (didShowAd) {
                break;
            }
            yield return null;
        }
        HideLoadingPopup();

        if (!didShowAd) {
            MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedLoaded;
            isAdInProgress = false;
            NoThanksButtonPressed();
        }
    }

    private IEnumerator AdChecker() {
        var timer = 0f;
        while (timer < 2f) {
            timer += TimeManager.DeltaTime;
            if (willContinue) {
                break;
            }
            yield return null;
        }
        HideLoadingPopup();
        if (willContinue) {
            AdFinished();
        }
    }

    public void ContinueButtonPressed() {
        isAdInProgress = true;
        if (MonoSingleton<AdsManager>.Instance.CanShowRewarded()) {
            MonoSingleton<AdsManager>.Instance.ShowRewarded();
        } else {
            ShowLoadingPopup();
            StartCoroutine(WaitToShowAds());
            MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedLoaded;
        }
    }

    private void OnRewardedLoaded(string obj) {
        MonoSingleton<AdsManager>.Instance.ShowRewarded();
        // Unsubscribes at once so a later load event does not show a second ad; didShowAd tells
        // WaitToShowAds to stop waiting.
        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedLoaded;
        didShowAd = true;
    }

    public void NoThanksButtonPressed() {
        if (OnContinueDeclined != null) {
            OnContinueDeclined();
        }
        gameObject.SetActive(false);
    }

    public void AdFinished() {
        // Setting isCountdownEnded makes BeginCountdown's loop break if it is still running.
        willContinue = true;
        isCountdownEnded = true;
        if (OnContinueCompleted != null) {
            OnContinueCompleted();
        }
        gameObject.SetActive(false);
    }

    private void OnDisable() {
        RemoveEvents();
    }

    private void RemoveEvents() {
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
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
