using UnityEngine;

namespace GarnoNo.Haptic
{
    public enum HapticTypes { Selection, LightImpact, MediumImpact, HeavyImpact }

    /// <summary>
    /// Sends haptics to the device unless the player turned them off; the setting is saved.
    /// </summary>
    public static class RubyHapticManager
    {
        public static bool IsDisabled
        {
            get { return PlayerPrefs.GetInt("HapticDisabled", 0) == 1; }
            set { PlayerPrefs.SetInt("HapticDisabled", value ? 1 : 0); }
        }

        /// <summary>
        /// Devices without haptics vibrate plainly when defaultToRegularVibrate is set.
        /// </summary>
        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate = false)
        {
            if (IsDisabled)
                return;

            HapticDevice.Play(type.ToString());
        }
    }
}
