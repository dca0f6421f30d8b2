/*
 * Fills a market offer panel for an offer priced in diamonds. After ClearPanel it sets the button,
 * diamond icon and price, then shows the buy slot icon, currency icon, price label, buy button and
 * price wrapper.
 */
using Hospital;
using MireTra;

namespace MyBeautyFactory {
	public class AdditionalMarketOfferPanelViewStrategy : MarketOfferPanelViewStrategy {
		public override void SetView(MarketOfferData marketOfferData, MarketOfferPanelUI marketOfferUI) {
			ClearPanel(marketOfferUI);
			marketOfferUI.SetOfferButton(marketOfferData.buttonData);
			marketOfferUI.SetCurrencyIcon_BuyItemButton(ResourcesHolder.Get().diamondSprite);
			marketOfferUI.SetPriceLabel(marketOfferData.price);
			marketOfferUI.SetBuySlotIconActive(true);
			marketOfferUI.SetCurrencyIconActive_BuyItemButton(true);
			marketOfferUI.SetPriceLabelActive(true);
			marketOfferUI.SetBuyButtonObjectActive(true);
			marketOfferUI.SetPriceWrapperActive(true);
		}
	}
}
