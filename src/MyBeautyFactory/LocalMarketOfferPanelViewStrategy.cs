/*
 * Fills a market offer panel for a local offer. After ClearPanel it sets the coin price, item
 * icon, amount, name and local tag, then activates them with the separator, buy button, amount
 * background and price wrapper, without seller details.
 */
using Hospital;
using MireTra;

namespace MyBeautyFactory {
	public class LocalMarketOfferPanelViewStrategy : MarketOfferPanelViewStrategy {
		public override void SetView(MarketOfferData marketOfferData, MarketOfferPanelUI marketOfferUI) {
			ClearPanel(marketOfferUI);
			marketOfferUI.SetOfferButton(marketOfferData.buttonData);
			marketOfferUI.SetCurrencyIcon_BuyItemButton(ResourcesHolder.Get().coinSprite);
			marketOfferUI.SetPriceLabel(marketOfferData.price);
			marketOfferUI.SetLocalOfferIcon(marketOfferData.offerIcon, false);
			marketOfferUI.SetOfferAmountLabel(marketOfferData.offerAmount);
			marketOfferUI.SetLocalOfferTag(marketOfferData.offerTag);
			marketOfferUI.SetOfferNameLabel(marketOfferData.offerName);
			// Comes from setCurrencyIcon, which defaults to true; the coin hides only for offers
			// that clear it.
			marketOfferUI.SetCurrencyIconActive_BuyItemButton(marketOfferData.setCurrencyIcon);
			marketOfferUI.SetPriceLabelActive(true);
			marketOfferUI.SetLocalOfferIconActive(true);
			marketOfferUI.SetOfferAmountLabelActive(true);
			marketOfferUI.SetOfferNameLabelActive(true);
			marketOfferUI.SetSeparatorActive(true);
			marketOfferUI.SetBuyButtonObjectActive(true);
			marketOfferUI.SetBgAmountActive(true);
			marketOfferUI.SetPriceWrapperActive(true);
		}
	}
}
