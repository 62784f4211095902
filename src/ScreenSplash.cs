using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GarnoNo;

public class ScreenSplash : RGMonoBehaviour
{
    public void FadeOut()
    {	
    }

    /// <summary>
    /// Keeps the color and only changes alpha.
    /// </summary>
    private void OnColorUpdate(float val)
    {
        image.color = image.color.ChangeAlpha(val);
    }
}
