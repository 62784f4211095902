/*
 * Loads the ad interval from Firebase Remote Config. StartFirebase checks dependencies, then on
 * the main thread sets a default of 25 for int_ad_delay and fetches remote values, which are
 * activated once the fetch finishes. GetAdsInterval returns 25 until the defaults are set and the
 * config value after that.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading.Tasks;
using Firebase;
using Firebase.RemoteConfig;
using GarnoNo;
using UnityEngine;

public class FirebaseManager : MonoSingleton<FirebaseManager> {

    const int kMaxLogSize = 16382;
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    protected bool isFirebaseInitialized = false;
    bool UIEnabled = true;
    string logText = "";

    public void StartFirebase() {
        // The continuation can run off Unity's main thread, so the config work is queued onto the
        // main-thread dispatcher.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var status = task.Result;
            if (status == Firebase.DependencyStatus.Available) {
                RunOnMainThread(() => {
                    SetDefaults();
                    FetchDataAsync();
                });
            } else {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + status);
            }
        });
    }

    /// <summary>
    /// Wraps an action as a coroutine so the dispatcher can run it on the main thread.
    /// </summary>
    public IEnumerator ThisWillBeExecutedOnTheMainThread(Action method) {
        method();
        yield return null;
    }

    public void RunOnMainThread(Action method) {
        UnityMainThreadDispatcher.Instance().Enqueue(ThisWillBeExecutedOnTheMainThread(method));
    }

    // When the app starts, set the default values
    private void SetDefaults() {
        System.Collections.Generic.Dictionary<string, object> defaults = new System.Collections.Generic.Dictionary<string, object>();

        defaults.Add("int_ad_delay", 25d);
        FirebaseRemoteConfig.SetDefaults(defaults);
        isFirebaseInitialized = true;
    }

    // Start a fetch request.
    // FetchAsync only fetches new data if the current data is older than the provided
    // timespan.  Otherwise it assumes the data is "recent enough", and does nothing.
    public Task FetchDataAsync() {
        // Cached values younger than two hours are reused instead of being fetched again.
        System.Threading.Tasks.Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.FromHours(2));
        return fetchTask.ContinueWith(FetchComplete);
    }

    void FetchComplete(Task fetchTask) {
        FirebaseRemoteConfig.ActivateFetched();
    }

    public float GetAdsInterval() {
        // Matches the default set in SetDefaults, so callers see 25 both before and after setup
        // unless the remote value differs.
        if (!isFirebaseInitialized) {
            return 25f;
        } else {
            var adDelay = FirebaseRemoteConfig.GetValue("int_ad_delay").DoubleValue;
            return (float)adDelay;
        }
    }
}
