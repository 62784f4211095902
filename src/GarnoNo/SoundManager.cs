/*
 * Plays sound effects by type through one serialized AudioSource, using the clip list set in the
 * inspector; the static PlaySound reaches the scene instance.
 */
using System;
using UnityEngine;

namespace GarnoNo
{
    public enum AudioTypes { ButtonClick, ClockTick, GameEnd, RubyGained, BullseyeMenu, Break, RingPassed, Pop }

    [Serializable]
    public class SoundClip
    {
        public AudioTypes Type;
        public AudioClip Clip;
    }

    /// <summary>
    /// Plays each AudioTypes' clip on one source; Mute is saved and silences everything.
    /// </summary>
    public class SoundManager : MonoSingleton<SoundManager>
    {
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private SoundClip[] clips;

        public static bool Mute
        {
            get { return PlayerPrefs.GetInt("SoundMute", 0) == 1; }
            set { PlayerPrefs.SetInt("SoundMute", value ? 1 : 0); }
        }

        public static void PlaySound(AudioTypes type, float pitch = 1f)
        {
            if (Mute)
                return;

            // A type with no clip plays nothing; with duplicates the first entry wins.
            SoundClip sound = Array.Find(Instance.clips, c => c.Type == type);
            if (sound == null)
                return;

            // Pitch is set on the shared source before each play; ring sounds pass rising values,
            // such as 1.3 for the fourth in a row.
            Instance.audioSource.pitch = pitch;
            Instance.audioSource.PlayOneShot(sound.Clip);
        }
    }
}
