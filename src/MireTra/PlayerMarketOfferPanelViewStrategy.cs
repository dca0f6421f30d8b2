/*
 * Draws an offer card for the player's own market. After ClearPanel it fills the button, coin
 * icon, price, offer icon, amount, local tag and name. It then enables the get-cash layout with
 * its price background, separator, amount background and price wrapper.
 */
using MyBeautyFactory;
namespace MireTra
{
    public class PlayerMarketOfferPanelViewStrategy : MarketOfferPanelViewStrategy
    {
        public override void SetView(MarketOfferData marketOfferData, MarketOfferPanelUI marketOfferUI)
        {
            ClearPanel(marketOfferUI);
            marketOfferUI.SetOfferButton(marketOfferData.buttonData);
            marketOfferUI.SetCurrencyIcon_BuyItemButton(ResourcesHolder.Get().coinSprite);
            marketOfferUI.SetIncomeCashLabel(marketOfferData.price);
            marketOfferUI.SetLocalOfferIcon(marketOfferData.offerIcon);
            marketOfferUI.SetOfferAmountLabel(marketOfferData.offerAmount);
            // The tag is set after ClearPanel hid it, so MarketOfferTagUI.SetTag decides
            // visibility; OfferTag.none keeps the badge hidden.
            marketOfferUI.SetLocalOfferTag(marketOfferData.offerTag);
            marketOfferUI.SetOfferNameLabel(marketOfferData.offerName);
            
            marketOfferUI.SetCurrencyIconActive_GetCashButton(true);
            marketOfferUI.SetPriceBackgroundActive(true);
            marketOfferUI.SetIncomeCashLabelActive(true);
            marketOfferUI.SetLocalOfferIconActive(true);
            marketOfferUI.SetOfferAmountLabelActive(true);
            marketOfferUI.SetOfferNameLabelActive(true);
            marketOfferUI.SetGetCashButtonObjectActive(true);
            marketOfferUI.SetSeparatorActive(true);
            marketOfferUI.SetBgAmountActive(true);
            marketOfferUI.SetPriceWrapperActive(true);
        }
    }
}
