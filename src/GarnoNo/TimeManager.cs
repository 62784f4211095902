/*
 * Exposes the frame's delta time through one static property for movement and timers.
 */
using UnityEngine;

namespace GarnoNo
{
    public static class TimeManager
    {
        public static float DeltaTime { get { return Time.deltaTime; } }
    }
}
