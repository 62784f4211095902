/*
 * Fades the image's alpha to zero over one second, after a half-second delay, using an iTween
 * value tween.
 */
using UnityEngine;
using UnityEngine.UI;
using GarnoNo;

public class ScreenSplash : RGMonoBehaviour
{
    public void FadeOut()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", image.color.a, "to", 0f, "time", 1f, "delay", 0.5f, "onupdate", "OnColorUpdate"));
    }

    /// <summary>
    /// iTween calls this by its name on each update, so renaming it stops the fade.
    /// </summary>
    private void OnColorUpdate(float val)
    {
        image.color = image.color.ChangeAlpha(val);
    }
}
