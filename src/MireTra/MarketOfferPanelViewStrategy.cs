/*
 * Base for the card layouts: SetView receives one MarketOfferData and one MarketOfferPanelUI. The
 * player and sold strategies both call ClearPanel first and then enable only the parts they fill,
 * so a reused card does not keep parts from a previous layout.
 */
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public abstract class MarketOfferPanelViewStrategy
    {
        public abstract void SetView(MarketOfferData marketOfferData, MarketOfferPanelUI marketOfferUI);

        /// <summary>
        /// Hides every toggleable part of the card: slots, buttons, avatars, labels, icons, tags,
        /// wrappers and the button text. It does not clear texts, sprites or button data, so values
        /// from a previous offer remain until overwritten. A new part added to MarketOfferPanelUI
        /// needs a matching line here, or it stays visible across layouts.
        /// </summary>
        protected void ClearPanel(MarketOfferPanelUI marketOfferUI)
        {
            marketOfferUI.SetBuySlotIconActive(false);
            marketOfferUI.SetEmptySlotIconActive(false);
            marketOfferUI.SetSellerPanelActive(false);
        
            marketOfferUI.SetBuyButtonObjectActive(false);
            marketOfferUI.SetGetCashButtonObjectActive(false);
        
            marketOfferUI.SetSellerAvatarActive(false);
            marketOfferUI.SetBuyerAvatarActive(false);
            marketOfferUI.SetSellerNameActive(false);
            marketOfferUI.SetOfferNameLabelActive(false);
            marketOfferUI.SetBuyerNameLabelActive(false);
            marketOfferUI.SetOfferAmountLabelActive(false);
            marketOfferUI.SetEmptyLabelActive(false);
            marketOfferUI.SetPriceLabelActive(false);
            marketOfferUI.SetIncomeCashLabelActive(false);
            marketOfferUI.SetSoldLabelActive(false);
        
            marketOfferUI.SetLocalOfferIconActive(false);
            marketOfferUI.SetGlobalOfferIconActive(false);
            marketOfferUI.SetLocalOfferTagActive(false);
            marketOfferUI.SetGlobalOfferTagActive(false);
            marketOfferUI.SetCurrencyIconActive_BuyItemButton(false);
            marketOfferUI.SetCurrencyIconActive_GetCashButton(false);
            marketOfferUI.SetSeparatorActive(false);
            marketOfferUI.SetPriceBackgroundActive(false);
            marketOfferUI.SetBgAmountActive(false);
            marketOfferUI.SetWiseBuyerAvatarContentActive(false);

            marketOfferUI.SetPriceWrapperActive(false);
            marketOfferUI.SetButtonTextActive(false);
        }
    }
}
