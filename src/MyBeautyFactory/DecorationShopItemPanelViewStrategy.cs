/*
 * Fills a shop card for a decoration, switching between a buy state and an in-storage state by
 * itemStorageAmount. With 0 stored, the button keeps the default sprite and shows the price label.
 * With, say, 3 stored, the button turns blue and gets no label, and the in-storage label, the
 * count and the storage icon appear.
 */
using UnityEngine;
using I2.Loc;

namespace MyBeautyFactory
{
	public class DecorationShopItemPanelViewStrategy : ShopItemPanelViewStrategy
	{
		#region Public Interface
		public override void SetView (ShopItemData shopItemData, ShopItemPanelUI shopItemUI)
		{
			ClearPanel (shopItemUI);

			shopItemUI.SetItemLabel (shopItemData.itemLabel);
			shopItemUI.SetItemDescription(shopItemData.itemDescription);
			shopItemUI.SetItemIcon (shopItemData.itemIcon);
			shopItemUI.SetItemStorageAmount (shopItemData.itemStorageAmount);
			shopItemUI.SetButtonSprite (shopItemData.itemStorageAmount > 0);
			// The currency sprite is passed in both states; only the label is withheld once
			// something is stored.
			shopItemUI.SetBuyButton (shopItemData.onClickAction, shopItemData.itemStorageAmount == 0 ? shopItemData.buyButtonLabel : null, shopItemData.currencyIconSprite);
			shopItemUI.SetItemBadgeActive (shopItemData.isBadgeActive);
			shopItemUI.SetClickSound (ShopItemPanelUI.SoundType.confirm);
			// Label and description take their upper positions, as on income station cards and
			// unlike common and maxed cards.
			shopItemUI.SetLabelPosition (true);
			shopItemUI.SetDescriptionPosition(true);
			shopItemUI.SetPopupGrayscale (false);
			shopItemUI.SetCardBg (shopItemData.bgType);

			shopItemUI.SetItemLabelActive (true);
			shopItemUI.SetItemDescriptionActive(true);
			shopItemUI.SetItemIconActive (true);
			shopItemUI.SetInStorageLabelActive (shopItemData.itemStorageAmount > 0);
			shopItemUI.SetItemStorageAmountActive (shopItemData.itemStorageAmount > 0);
			shopItemUI.SetStorageIconActive (shopItemData.itemStorageAmount > 0);
			shopItemUI.SetBuyButtonGFXActive (true);
		}
		#endregion
	}
}
