/*
 * Gives a light haptic pulse and plays a click sound when the pointer presses down on an
 * interactable, active selectable.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using GarnoNo;
using UnityEngine.UI;
using GarnoNo.Haptic;

[RequireComponent(typeof(Selectable))]
public class ButtonPressSoundHandler : RGMonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Selectable _selectable;
    /// <summary>
    /// Looks the Selectable up once and then reuses the cached reference; RequireComponent keeps
    /// one on the object.
    /// </summary>
    private Selectable selectable => _selectable ?? (_selectable = GetComponent<Selectable>());

    [SerializeField]
    private bool playPointerUpSound = true;

    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses on disabled or inactive controls give no feedback.
        if (selectable.interactable && gameObject.activeInHierarchy)
        {
            RubyHapticManager.Haptic(HapticTypes.LightImpact, false);

            SoundManager.PlaySound(AudioTypes.ButtonClick, 2f);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (selectable.interactable && gameObject.activeInHierarchy && playPointerUpSound)
        {
        }
    }
}
