/*
 * Fills a shop card for an item still locked behind a level. It shows label, required level, icon
 * and badge. The buy button keeps the click action but has no label or currency sprite, and the
 * card uses the locked click sound and the faded grayscale look.
 */
using UnityEngine;

namespace MyBeautyFactory
{
	public class LockedShopItemPanelViewStrategy : ShopItemPanelViewStrategy
	{
		#region Public Interface
		public override void SetView (ShopItemData shopItemData, ShopItemPanelUI shopItemUI)
		{
			ClearPanel (shopItemUI);

			shopItemUI.SetItemLabel (shopItemData.itemLabel);
			// The level number goes into the unlock text's localization parameter through
			// SetUnlockLevelLabel.
			shopItemUI.SetUnlockLevelLabel (shopItemData.unlockLevel);
			shopItemUI.SetItemIcon (shopItemData.itemIcon);
			shopItemUI.SetItemBadgeActive (shopItemData.isBadgeActive);
			shopItemUI.SetBuyButton (shopItemData.onClickAction, null, null);
			shopItemUI.SetButtonSprite (false);
			shopItemUI.SetClickSound (ShopItemPanelUI.SoundType.locked);
			// Description position is not set, because the description stays hidden after
			// ClearPanel.
			shopItemUI.SetLabelPosition (false);
			shopItemUI.SetPopupGrayscale (true);
			shopItemUI.SetCardBg (shopItemData.bgType);

			shopItemUI.SetItemLabelActive (true);
			shopItemUI.SetUnlockOnLabelActive (true);
			shopItemUI.SetUnlockLevelActive (true);
			shopItemUI.SetItemIconActive (true);
			shopItemUI.SetItemLockedIconActive (true);
			shopItemUI.SetCommonSeparatorActive (true);
		}
		#endregion
	}
}
