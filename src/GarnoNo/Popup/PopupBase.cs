/*
 * Popups close by destroying their object, optionally after a delay in seconds.
 */
using UnityEngine;

namespace GarnoNo.Popup
{
    public class PopupBase : RGMonoBehaviour
    {
        public void Close(float delay = 0f)
        {
            Destroy(gameObject, delay);
        }
    }
}
