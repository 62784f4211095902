/*
 * Popup whose Init just passes the lifetime to the base Close call.
 */
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;


    public class PopupInputDisabler : PopupBase {
        public void Init(float lifetime) {
            Close(lifetime);
        }

    }
