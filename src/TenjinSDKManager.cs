/*
 * Gets a Tenjin instance and connects at startup.
 */
using GarnoNo;
using UnityEngine;

public class TenjinSDKManager : MonoSingleton<TenjinSDKManager>
{
    [HideInInspector]
    public BaseTenjin BaseTenjin;
    void Start()
    {
        BaseTenjin = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
        BaseTenjin.Connect();
    }

    private void OnApplicationPause(bool pauseStatus) {
        
        // Reconnects again on every resume.
        if (pauseStatus) {
            return;
        }
        BaseTenjin = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
        BaseTenjin.Connect();
    }


}
