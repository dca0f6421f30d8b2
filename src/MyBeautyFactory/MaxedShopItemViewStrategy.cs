/*
 * Fills a shop card for an item that can no longer be bought. Label, amount, description and icon
 * show together with the maxed icon, while the buy button graphics stay hidden from ClearPanel.
 */
using UnityEngine;

namespace MyBeautyFactory
{
	public class MaxedShopItemViewStrategy : ShopItemPanelViewStrategy
	{
		#region Public Interface
		public override void SetView (ShopItemData shopItemData, ShopItemPanelUI shopItemUI)
		{
			ClearPanel (shopItemUI);

			shopItemUI.SetItemLabel (shopItemData.itemLabel);
			shopItemUI.SetItemAmount (shopItemData.itemAmount);
			shopItemUI.SetItemDescription(shopItemData.itemDescription);
			shopItemUI.SetItemIcon (shopItemData.itemIcon);
			// The click action stays bound, with no label or currency sprite, and the
			// notInteractable sound plays on a press. SetButtonSprite is not called here, so the
			// button keeps whatever sprite the card last had.
			shopItemUI.SetBuyButton (shopItemData.onClickAction, null, null);
			shopItemUI.SetItemBadgeActive (shopItemData.isBadgeActive);
			shopItemUI.SetClickSound (ShopItemPanelUI.SoundType.notInteractable);
			shopItemUI.SetLabelPosition (false);
			shopItemUI.SetDescriptionPosition(false);
			shopItemUI.SetPopupGrayscale (false);
			shopItemUI.SetCardBg (shopItemData.bgType);

			shopItemUI.SetItemLabelActive (true);
			shopItemUI.SetItemAmountActive (true);
			shopItemUI.SetItemDescriptionActive (true);
			shopItemUI.SetItemIconActive (true);
			shopItemUI.SetItemMaxedIconActive (true);
		}
		#endregion
	}
}
