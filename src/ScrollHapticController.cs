/*
 * Plays a selection haptic while a scroll view's content moves, firing again each time it travels
 * past the sensitivity distance.
 */
using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollHapticController : RGMonoBehaviour
{
	[UnityEngine.SerializeField] private ScrollRect scrollRect;
	[UnityEngine.SerializeField] private float sensitivity = 10f;
	
	private Vector2 lastHapticTriggeredPos;
	
	private void Start()
	{
		scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
		lastHapticTriggeredPos = Vector2.zero;
	}
	
	private void OnScrollValueChanged(Vector2 value)
	{
		// Measures from the content position at the last haptic rather than from the value
		// argument. With sensitivity 10, the haptic fires once the content has moved more than 10
		// units.
		if (Vector2.Distance(scrollRect.content.anchoredPosition, lastHapticTriggeredPos) > sensitivity)
		{
			RubyHapticManager.Haptic(HapticTypes.Selection, false);
			lastHapticTriggeredPos = scrollRect.content.anchoredPosition;
		}
	}
}
