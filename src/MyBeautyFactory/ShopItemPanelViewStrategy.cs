
/*
 * Base for the shop card strategies. Each subclass shown implements SetView by calling ClearPanel
 * first and then turning on only its own elements. SetItemBadgeActive lets callers change the
 * badge alone, without a full SetView.
 */
namespace MyBeautyFactory
{
	public abstract class ShopItemPanelViewStrategy
	{
		#region Public Interface
		public abstract void SetView (ShopItemData shopItemData, ShopItemPanelUI shopItemUI);

		public void SetItemBadgeActive (bool setActive, ShopItemPanelUI shopItemUI)
		{
			shopItemUI.SetItemBadgeActive (setActive);
		}

		/// <summary>
		/// Hides each optional element a strategy may show, so a card set up earlier by another
		/// strategy loses elements the new one does not turn back on. Texts, sprites, positions,
		/// colours and sound are not reset here, so every strategy sets those itself.
		/// </summary>
		protected void ClearPanel (ShopItemPanelUI shopItemUI)
		{
			shopItemUI.SetItemBadgeActive (false);
			shopItemUI.SetItemLockedIconActive (false);
			shopItemUI.SetItemMaxedIconActive (false);
			shopItemUI.SetProfitIconActive (false);
			shopItemUI.SetBonusProfitLabelActive (false);
			shopItemUI.SetTimerIconActive (false);
			shopItemUI.SetBuyButtonGFXActive (false);
			shopItemUI.SetItemLabelActive (false);
			shopItemUI.SetItemAmountActive (false);
			shopItemUI.SetItemDescriptionActive (false);
			shopItemUI.SetProfitTimeActive (false);
			shopItemUI.SetProfitInfoActive (false);
			shopItemUI.SetItemProfitAmountActive (false);
			shopItemUI.SetStorageIconActive (false);
			shopItemUI.SetItemStorageAmountActive (false);
			shopItemUI.SetItemIconActive (false);
			shopItemUI.SetUnlockOnLabelActive (false);
			shopItemUI.SetInStorageLabelActive (false);
			shopItemUI.SetUnlockLevelActive (false);
			shopItemUI.SetCommonSeparatorActive (false);
		}
		#endregion
    }
}
