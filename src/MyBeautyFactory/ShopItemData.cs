/*
 * Describes one shop card: its texts, sprites, storage and unlock numbers, income values and
 * background type, plus the view strategy that decides which of these the card shows.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;

namespace MyBeautyFactory {
	public class ShopItemData {
		#region Global Properties

		/// <summary>
		/// SetCardBg shows the plain background for basic, and the special background with its own
		/// sprite for special or iap.
		/// </summary>
		public enum ShopItemBgType : int {
			basic = 0,
			special = 1,
			iap = 2
		}
		#endregion

		#region Data Members

		/// <summary>
		/// Must be set before the card is created, because ShopItemPanelController calls SetView on
		/// it without a null check.
		/// </summary>
		public ShopItemPanelViewStrategy viewStrategy = null;
		public string itemLabel = string.Empty;
		public string itemDescription = string.Empty;
		public string buildingTag = string.Empty;
		public string buyButtonLabel = string.Empty;
		public string itemAmount = string.Empty;
		public bool isBadgeActive = false;
		public Sprite itemIcon = null;
		public UnityAction onClickAction = null;
		public Sprite currencyIconSprite = null;
		public int unlockLevel = 0;
		public int itemStorageAmount = 0;
		public int profitTime = 0;
		/// <summary>
		/// Shown as it is by SetProfitInfo, so the default of 1 displays as "1".
		/// </summary>
		public float profitChance = 1f;
		public int profitAmount = 0;
		public bool isAvailable = true;
		public ShopItemBgType bgType = ShopItemBgType.basic;
		#endregion
	}
}
