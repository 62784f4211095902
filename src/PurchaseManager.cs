using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

/// <summary>
/// Asks the store what the player owns; the no-ads product turns interstitials off.
/// </summary>
public class PurchaseManager : MonoSingleton<PurchaseManager>
{
    [SerializeField] private string noAdsProductId = "no_ads";

    public bool HasAds { get { return !Billing.IsOwned(noAdsProductId); } }

    public void BuyNoAds()
    {
        Debug.Log(Billing.Purchase(noAdsProductId) ? "Bought " + noAdsProductId : "Purchase of " + noAdsProductId + " refused");
    }

    public void RestorePurchases()
    {
        List<string> restored = Billing.RestorePurchases();
        Debug.Log(restored.Count == 0 ? "No purchases to restore" : "Restored " + string.Join(", ", restored));
    }
}
