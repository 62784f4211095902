/*
 * Defines serializable upgrade setup data (tab icon, name, description, theme color, numeric Id
 * and highlight tween settings), plus list and item wrapper types that pair this setup with
 * UpgradeableItem.
 */
using System;
using GarnoNo.Economy;
using UnityEngine;

namespace GarnoNo.Upgrade
{
	[Serializable]
	public class UpgradeInfo : UpgradeableItemSetup
	{
		[Header ("UI")]
		public Sprite TabIcon;
		public string Name;
		public string Description;
		public Color ThemeColor;
		
		/// <summary>
		/// Lookup key for UpgradeManager.GetUpgradeWithId, which returns only the first match, so
		/// keep Ids unique.
		/// </summary>
		public int Id;

		[Header ("Highlight")]
		public bool HighlightEnabled = true;
		public Color HighlightColor = new Color (0.8f, 0.8f, 0.8f);
		public float HighlightSpeed = 0.25f;
		public iTween.EaseType HighlightEaseType = iTween.EaseType.easeInOutSine;
	}

	[Serializable]
	public class ReorderableUpgradeList : ReorderableList<UpgradeUserDetail>
	{
	}

	[Serializable]
	public class UpgradeUserDetail : UpgradeableItem<UpgradeInfo>
	{
	}
}
