/*
 * Settings popup that toggles the haptic and sound flags and keeps each button's animator in step.
 * It shows the consent button only when GDPR applies and forwards restore and consent taps to
 * their managers. Init must run to sync the animators with the current flags.
 */
using GarnoNo;
using GarnoNo.Haptic;
using GarnoNo.Popup;
using UnityEngine;

public class PopupSettings : PopupBase {

    [SerializeField] private Animator hapticButtonAnimator = null;
    [SerializeField] private Animator soundButtonAnimator = null;
    [SerializeField] private GameObject consentButton = null;

    public void Init() {
        // IsActive is the inverse of the disabled or mute flag, so an enabled feature shows as
        // active.
        hapticButtonAnimator.SetBool("IsActive", !RubyHapticManager.IsDisabled);
        soundButtonAnimator.SetBool("IsActive", !SoundManager.Mute);

        // The button is hidden unless the SDK is initialized and GDPR applicability is known and
        // true. A null applicability also hides it.
        if (!MoPubAndroid.IsSdkInitialized || !MoPubAndroid.IsGdprApplicable.HasValue || !MoPubAndroid.IsGdprApplicable.Value)
        {
            consentButton.SetActive(false);
        }
    }

    public void OnRestoreButtonTap() {
        PurchaseManager.Instance.RestorePurchases();
    }

    public void OnSoundButtonTap() {
        // The flag flips first, and the animator then reads the new value, so the button matches
        // the stored state.
        SoundManager.Mute = !SoundManager.Mute;
        soundButtonAnimator.SetBool("IsActive", !SoundManager.Mute);
    }

    public void OnHapticTouchTap() {
        // Same order as sound: toggle the flag, then show its inverse.
        RubyHapticManager.IsDisabled = !RubyHapticManager.IsDisabled;
        hapticButtonAnimator.SetBool("IsActive", !RubyHapticManager.IsDisabled);
    }
    public void OnConsentButtonTap()
    {
        CustomConsentDialogManager.Instance.ShowConsentDialog();
    }

    public void OnSettingsClosed() {
        Close();
    }
}
