/*
 * Scatters splash images tinted near the ball colour when the game ends, and shrinks them away on
 * revive. Splash gives each image a random sprite and hue, pops it in with a short overshoot and
 * starts its fade, while Revive scales every image back to zero.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreenSplash : RGMonoBehaviour
{
    [SerializeField] Sprite[] PossibleSprites;
    [SerializeField] private Image[] Images;

    public void Splash()
    {
        ColorHSV min = new ColorHSV(GameManager.Instance.BallColor);
        ColorHSV max = min;

        // The hue range spans the ball hue plus and minus the distortion rate, so hue 0.5 with a
        // rate of 0.05 lerps between 0.55 and 0.45 by a random factor.
        min.h += GameManager.Instance.Settings.BallSplashDropHueDistortionRate;
        max.h -= GameManager.Instance.Settings.BallSplashDropHueDistortionRate;

        foreach (var image in Images)
        {
            image.sprite = PossibleSprites.GetRandom();
            image.color = (Color)ColorHSV.Lerp(min, max, UnityEngine.Random.value);
            image.transform.localScale = Vector3.zero;
            
            iTween.ScaleTo(image.gameObject, iTween.Hash(
                "scale", Vector3.one,
                "time", 0.2f,
                "easetype", iTween.EaseType.easeOutBack,
                "delay", UnityEngine.Random.Range(0.1f, 0.2f)
            ));

            image.GetComponent<ScreenSplash>().FadeOut();
        }
    }

    public void Revive()
    {
        foreach (var image in Images)
        {
            iTween.ScaleTo(image.gameObject, iTween.Hash(
                "scale", Vector3.zero,
                "time", 0.8f,
                "easetype", iTween.EaseType.easeInSine,
                "delay", UnityEngine.Random.Range(0.1f, 0.2f)
            ));
        }
    }
}
