using GarnoNo.Popup;
using UnityEngine;

namespace GarnoNo
{
    public static class InputManager
    {
        /// <summary>
        /// A touch began this frame and no popup covers the screen.
        /// </summary>
        public static bool ScreenTouchDown { get { return Input.GetMouseButtonDown(0) && !PopupManager.Instance.IsShowing; } }
    }
}
