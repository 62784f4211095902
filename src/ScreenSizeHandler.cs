/*
 * On start, shrinks this element's rect evenly when the main canvas is taller than 1334 units.
 */
using GarnoNo;
using UnityEngine;

public class ScreenSizeHandler : RGMonoBehaviour
{
	#region Inspector

	[SerializeField] private RectTransform mainCanvas;
	#endregion

	#region MonoBehaviour

	private void Start()
	{
		var canvasSize = mainCanvas.sizeDelta;

		if (canvasSize.y > 1334.0f)
		{
			// A height of 1434 gives an amount of 100, which insets the rect 50 at the top and 50
			// at the bottom.
			var amount = canvasSize.y - 1334.0f;

			rectTransform.offsetMax = new Vector2(0, -amount * 0.5f);
			rectTransform.offsetMin = new Vector2(0, amount * 0.5f);
		}
	}
	#endregion
}
