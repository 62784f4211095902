/*
 * Loops an attention animation: after 1.3 s the image scales to 1.08, swings about Z in Update,
 * then scales back and restarts. iTween completion callbacks chain the steps, and
 * hasRotateAnimStarted gates the swing.
 */
using GarnoNo;
using UnityEngine;

public class MarketBallItemImageController : RGMonoBehaviour
{
    [SerializeField] private float speed = 2f;
    [SerializeField] private float angle = 10f;
    [SerializeField] private float repeatLimit = 4f;
    /// <summary>
    /// t runs from 0 to 1 and maps to -angle..angle, so 0.5 is upright.
    /// </summary>
    private float t = 0.5f;
    private int way = 1;
    private int repeatCount;
    private bool hasRotateAnimStarted;

    public void StartAnimation()
    {
        t = 0.5f;
        repeatCount = 0;

        StopAnimation();

        iTween.ScaleTo(gameObject, iTween.Hash(
           "name", "ScaleAnimation",
           "delay", 1.3f,
           "scale", Vector3.one * 1.08f,
           "time", 0.15f,
           "easetype", iTween.EaseType.easeInSine,
           "oncomplete", "OnScaleUpAnimComplete"));
    }

    private void OnScaleUpAnimComplete()
    {
        hasRotateAnimStarted = true;
    }

    private void Update()
    {
        if (hasRotateAnimStarted)
        {
            // With speed 2, one sweep from 0 to 1 takes half a second.
            t += Time.deltaTime * speed * way;

            float thisAngle = Mathf.Lerp(-angle, angle, t);
            transform.localRotation = Quaternion.Euler(0, 0, thisAngle);

            // Only reaching the top end counts as a repeat.
            if (t >= 1f)
            {
                t = 1;
                repeatCount++;
                way *= -1;
            }
            else if (t <= 0f)
            {
                t = 0;
                way *= -1;
            }

            // Stops when t is near the middle after repeatCount exceeds repeatLimit; with a limit
            // of 4, that is after the fifth top.
            if (repeatCount > repeatLimit && Mathf.Abs(t - 0.5f) < 0.1f)
            {
                hasRotateAnimStarted = false;
                OnGiftAnimComplete();
            }
        }
    }

    void OnGiftAnimComplete()
    {
        // Rotation is snapped back because the swing stops only near upright, not exactly at it.
        this.gameObject.transform.rotation = Quaternion.identity;

        iTween.ScaleTo(gameObject, iTween.Hash(
            "name", "ScaleAnimation",
            "scale", Vector3.one,
            "time", 0.15f,
            "easetype", iTween.EaseType.easeOutSine,
            "oncomplete", "OnScaleDownAnimComplete"));
    }

    private void OnScaleDownAnimComplete()
    {
        StartAnimation();
    }

    public void StopAnimation()
    {
        // Both tween names and the swing are stopped and the transform reset, so a new run always
        // starts from rest.
        hasRotateAnimStarted = false;
        iTween.StopByName(gameObject, "GiftRotationTween");
        iTween.StopByName(gameObject, "ScaleAnimation");
        this.gameObject.transform.rotation = Quaternion.identity;
        this.gameObject.transform.localScale = Vector3.one;
    }
}
