/*
 * Shown popups become children of this manager, so its children decide IsShowing and which popups
 * closeOthers closes; a popup with a delay stays inactive until the wait ends.
 */
using UnityEngine;

namespace GarnoNo.Popup
{
    /// <summary>
    /// Shows popups on its own layer; a popup counts as showing until it is destroyed.
    /// </summary>
    public class PopupManager : MonoSingleton<PopupManager>
    {
        /// <summary>
        /// Only active popups are found, so a delayed popup does not block input during its wait,
        /// and a closed one still counts until it is destroyed at the end of the frame.
        /// </summary>
        public bool IsShowing { get { return GetComponentInChildren<PopupBase>() != null; } }

        public void Show(PopupBase popup, float delay, bool closeOthers)
        {
            if (closeOthers)
                foreach (PopupBase other in GetComponentsInChildren<PopupBase>())
                    other.Close();

            popup.transform.SetParent(transform, false);
            popup.gameObject.SetActive(delay <= 0f);
            if (delay > 0f)
                StartCoroutine(ShowRoutine(popup, delay));
        }

        private System.Collections.IEnumerator ShowRoutine(PopupBase popup, float delay)
        {
            yield return new WaitForSeconds(delay);
            popup.gameObject.SetActive(true);
        }
    }
}
