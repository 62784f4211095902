/*
 * Each tap creates a new settings popup from the template, shows it, and then initialises it.
 */
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.Events;

public class SettingsHandler : RGMonoBehaviour
{
	#region Inspector

	[SerializeField] private PopupSettings settingsPopupTemplate;
	#endregion

	#region Public Methods

	public void OnSettingsTap()
	{
		// No earlier instance is reused or destroyed here.
		var popup = Instantiate(settingsPopupTemplate);
		PopupManager.Instance.Show(popup, 0f, false);
		popup.Init();
	}
	#endregion
}
