/*
 * Loading popup adding nothing to the base popup; both Unity callbacks are empty.
 */
using GarnoNo.Popup;
using UnityEngine;


    public class PopupLoading : PopupBase {
        void Start() {

        }
        void Update() {

        }

    }
