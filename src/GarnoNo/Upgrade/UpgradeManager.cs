/*
 * Singleton holding the inspector-edited upgrade list and finding entries by their setup Id.
 */
using System.Collections.Generic;
using GarnoNo.Economy;
using UnityEngine;

namespace GarnoNo.Upgrade
{
	public class UpgradeManager : MonoSingleton<UpgradeManager>
	{
		[Reorderable ("Upgrade Details", true, true, true)]
		[SerializeField]
		public ReorderableUpgradeList UpgradeInfo;

		/// <summary>
		/// Linear scan in list order; an unknown Id returns null.
		/// </summary>
		public UpgradeUserDetail GetUpgradeWithId (int id)
		{
			foreach (var item in UpgradeInfo.List) {
				if (item.Setup.Id == id) {
					return item;
				}
			}

			return null;
		}
	}
}
