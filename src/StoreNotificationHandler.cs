/*
 * Shows a pulsing badge while MarketManager reports that something can be afforded, and hides it
 * otherwise. It checks again each time the currency changes.
 */
using System.Collections;
using GarnoNo;
using UnityEngine;

public class StoreNotificationHandler : RGMonoBehaviour
{
    private bool isVisible;
    private bool isListening;
    [SerializeField] private float waitInterval = 2f;
    [SerializeField] private float animationTime = 1f;

    private void OnDestroy()
    {
        if (isListening && SJUserDataManager.Instance != null)
        {
            SJUserDataManager.Instance.OnCurrencyUpdate -= CheckForNotification;
        }
    }

    private void Start()
    {
        // The handler stays attached while the object is inactive, which is how a later currency
        // change can turn the badge back on.
        isListening = true;
        SJUserDataManager.Instance.OnCurrencyUpdate += CheckForNotification;
        gameObject.SetActive(false);
        CheckForNotification();
    }

    /// <summary>
    /// The defaulted parameter lets this method serve both as the event handler and as a direct
    /// call.
    /// </summary>
    private void CheckForNotification(double val = 0)
    {
        if (MarketManager.Instance.CanAffordAnything())
        {
            Appear();
        }
        else
        {
            Disappear();
        }
    }

    private void Appear()
    {
        if (isVisible)
            return;
        
        isVisible = true;
        gameObject.SetActive(true);
        // StartCoroutine needs an active object, so the pulse starts only when parents are also
        // active.
        if(gameObject.activeInHierarchy)
            StartCoroutine(AppearRoutine());
    }

    private void Disappear()
    {
        if (!isVisible)
            return;
        
        isVisible = false;
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    IEnumerator AppearRoutine()
    {
        // Resets scale, since Disappear can stop a pulse halfway. With animationTime 1, the
        // quarter-length ping-pong gives two 1→1.2→1 pulses in one second, then a pause of
        // waitInterval, repeating until stopped.
        transform.localScale = Vector3.one;
        while (true)
        {
            float timer = 0f;
            float animTime = animationTime;
            while (timer < animTime)
            {
                timer += TimeManager.DeltaTime;
                float t = Mathf.PingPong(timer, animTime * 0.25f) / (animTime * 0.25f);
                float easeT = Ease.EaseInOutSine(0, 1, t);
                transform.localScale = Vector3.one * Mathf.Lerp(1f, 1.2f, easeT);
                yield return null;
            }
            transform.localScale = Vector3.one;
            yield return new WaitForSeconds(waitInterval);
        }
    }
}
