/*
 * Fills a shop card for an income station. Besides label, amount, icon and buy button, it writes
 * the profit time, profit amount and profit chance and shows their icons and labels. isAvailable
 * chooses the end state: true shows the buy button graphics, while false hides them and shows the
 * maxed icon instead.
 */
using UnityEngine;

namespace MyBeautyFactory
{
	public class IncomeStationShopItemPanelViewStrategy : ShopItemPanelViewStrategy
	{
		#region Public Interface
		public override void SetView (ShopItemData shopItemData, ShopItemPanelUI shopItemUI)
		{
			ClearPanel (shopItemUI);

			shopItemUI.SetItemLabel (shopItemData.itemLabel);
			shopItemUI.SetItemAmount (shopItemData.itemAmount);
			// The description text is written but stays hidden, because ClearPanel turned it off
			// and no later call shows it.
			shopItemUI.SetItemDescription(shopItemData.itemDescription);
			shopItemUI.SetItemIcon (shopItemData.itemIcon);
			shopItemUI.SetBuyButton (shopItemData.onClickAction, shopItemData.buyButtonLabel, shopItemData.currencyIconSprite);
			shopItemUI.SetButtonSprite (false);
			// SetItemProfitTime formats the seconds, so 45 gives "45s" and 90 gives "1.5m".
			shopItemUI.SetItemProfitTime (shopItemData.profitTime);
			shopItemUI.SetItemProfitAmountLabel (shopItemData.profitAmount);
			shopItemUI.SetItemBadgeActive (shopItemData.isBadgeActive);
			shopItemUI.SetProfitInfo (shopItemData.profitChance);
			shopItemUI.SetClickSound (ShopItemPanelUI.SoundType.confirm);
			shopItemUI.SetLabelPosition (true);
			shopItemUI.SetDescriptionPosition(true);
			shopItemUI.SetPopupGrayscale (false);
			shopItemUI.SetCardBg (shopItemData.bgType);

			shopItemUI.SetItemLabelActive (true);
			shopItemUI.SetItemAmountActive (true);
			shopItemUI.SetItemIconActive (true);
			shopItemUI.SetProfitIconActive (true);
			shopItemUI.SetBonusProfitLabelActive (true);
			shopItemUI.SetTimerIconActive (true);
			shopItemUI.SetProfitTimeActive (true);
			shopItemUI.SetProfitInfoActive (true);
			shopItemUI.SetItemProfitAmountActive (true);
			// The two calls take opposite values, so exactly one of buy graphics and maxed icon is
			// visible.
			shopItemUI.SetBuyButtonGFXActive (shopItemData.isAvailable);
			shopItemUI.SetItemMaxedIconActive (!shopItemData.isAvailable);
		}
		#endregion
	}
}
