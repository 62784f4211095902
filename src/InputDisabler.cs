/*
 * When the pointer is released on an active, interactable Selectable, asks GameManager to block
 * input for 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GarnoNo;

[RequireComponent(typeof(Selectable))]
public class InputDisabler : RGMonoBehaviour, IPointerUpHandler
{
	Selectable _selectable;
	/// <summary>
	/// Looks up the Selectable once and caches it; RequireComponent guarantees it exists.
	/// </summary>
	Selectable selectable { get { return _selectable ?? (_selectable = GetComponent<Selectable>()); } }

	public void OnPointerUp(PointerEventData eventData)
	{
		if (selectable.interactable && gameObject.activeInHierarchy)
			GameManager.Instance.DisableInputForAWhile(.2f);
	}
}
