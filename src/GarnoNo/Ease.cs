/*
 * Each easing keeps t within 0..1 and maps it to a fraction of the way from start to end.
 * EaseInSine at t 0.5 gives about 0.29 of the way, and EaseInExpo returns exactly start at t 0
 * rather than the small 2^-10 its formula leaves there.
 */
using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// Easing between start and end by t in 0..1.
    /// </summary>
    public static class Ease
    {
        public static float Linear(float start, float end, float t)
        {
            return Mathf.Lerp(start, end, t);
        }

        public static float EaseInSine(float start, float end, float t)
        {
            return Mathf.Lerp(start, end, 1f - Mathf.Cos(Mathf.Clamp01(t) * Mathf.PI * 0.5f));
        }

        public static float EaseInExpo(float start, float end, float t)
        {
            return Mathf.Lerp(start, end, t <= 0f ? 0f : Mathf.Pow(2f, 10f * (Mathf.Clamp01(t) - 1f)));
        }

        public static float EaseInOutSine(float start, float end, float t)
        {
            return Mathf.Lerp(start, end, -0.5f * (Mathf.Cos(Mathf.PI * Mathf.Clamp01(t)) - 1f));
        }
    }
}
