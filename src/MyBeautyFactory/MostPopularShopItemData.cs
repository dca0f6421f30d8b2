/*
 * Plain values for a most-popular offer tile: badge flag, offer sprite, click action and a
 * building tag.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;

namespace MyBeautyFactory {
	public class MostPopularShopItemData {
		#region Data Members

		public bool isBadgeActive = false;
		public Sprite offerSprite = null;
		public UnityAction onClickAction = null;
		public string BuildingTag = null;
		#endregion
	}
}
