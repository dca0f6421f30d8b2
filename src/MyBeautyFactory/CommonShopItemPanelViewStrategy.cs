/*
 * Fills a shop card for an ordinary purchasable item. It clears the optional elements, then writes
 * label, amount, description, icon and buy button from ShopItemData. It applies the lower label
 * and description positions, full colour, the confirm sound and the background, then shows label,
 * amount, description, icon and buy button graphics.
 */
using UnityEngine;
using I2.Loc;

namespace MyBeautyFactory
{
	public class CommonShopItemPanelViewStrategy : ShopItemPanelViewStrategy
	{
		#region Public Interface
		public override void SetView (ShopItemData shopItemData, ShopItemPanelUI shopItemUI)
		{
			ClearPanel (shopItemUI);

			shopItemUI.SetItemLabel (shopItemData.itemLabel);
			shopItemUI.SetItemAmount (shopItemData.itemAmount);
			shopItemUI.SetItemDescription(shopItemData.itemDescription);
			shopItemUI.SetItemIcon (shopItemData.itemIcon);
			// The currency sprite is dropped when the button label equals the localized "FREE"
			// text, so a free item shows no price icon. buyButtonLabel must not be null here,
			// because Equals is called on it.
			shopItemUI.SetBuyButton (shopItemData.onClickAction, shopItemData.buyButtonLabel, shopItemData.buyButtonLabel.Equals(ScriptLocalization.Get("FREE")) ? null : shopItemData.currencyIconSprite);
			shopItemUI.SetButtonSprite (false);
			shopItemUI.SetItemBadgeActive (shopItemData.isBadgeActive);
			shopItemUI.SetClickSound (ShopItemPanelUI.SoundType.confirm);
			shopItemUI.SetLabelPosition (false);
			shopItemUI.SetDescriptionPosition(false);
			shopItemUI.SetPopupGrayscale (false);
			shopItemUI.SetCardBg (shopItemData.bgType);

			shopItemUI.SetItemLabelActive (true);
			shopItemUI.SetItemAmountActive (true);
			shopItemUI.SetItemDescriptionActive (true);
			shopItemUI.SetItemIconActive (true);
			shopItemUI.SetBuyButtonGFXActive (true);
		}
		#endregion
	}
}
