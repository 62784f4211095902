/*
 * Initializes the Facebook SDK on Awake, or just logs an app activation if it is already
 * initialized, and stops the game's time scale while the SDK's interface hides the game.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FacebookManager : MonoBehaviour {
    private void Awake() {
        //Initializing Facebook SDK
        if (!FB.IsInitialized) {
            FB.Init(InitCallback, OnHideUnity);
        } else FB.ActivateApp();
    }

    private void InitCallback() {
        if (FB.IsInitialized) {
            // If Facebook.Unity is successfully initialize
            FB.ActivateApp();
        }
        else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown) {
        if (!isGameShown) {
            Time.timeScale = 0;
        }
        else {
            Time.timeScale = 1;
        }
    }
}
