/*
 * Fills a market offer panel for an offer bought by the wise buyer. After ClearPanel it shows the
 * price as income beside a coin, the buyer name and the local offer tag. It shows the wise buyer
 * avatar content instead of a player avatar, along with the get-cash button and separator.
 */
using Hospital;
using MireTra;

namespace MyBeautyFactory {
	public class BoughtByWiseMarketOfferPanelViewStrategy : MarketOfferPanelViewStrategy {
		public override void SetView(MarketOfferData marketOfferData, MarketOfferPanelUI marketOfferUI) {
			ClearPanel(marketOfferUI);
			marketOfferUI.SetOfferButton(marketOfferData.buttonData);
			marketOfferUI.SetCurrencyIcon_GetCashButton(ResourcesHolder.Get().coinSprite);
			marketOfferUI.SetIncomeCashLabel(marketOfferData.price);
			marketOfferUI.SetBuyerNameLabel(marketOfferData.buyerName);
			marketOfferUI.SetLocalOfferTag(marketOfferData.offerTag);
			marketOfferUI.SetWiseBuyerAvatarContentActive(true);
			marketOfferUI.SetBuyerNameLabelActive(true);
			marketOfferUI.SetCurrencyIconActive_GetCashButton(true);
			marketOfferUI.SetIncomeCashLabelActive(true);
			marketOfferUI.SetGetCashButtonObjectActive(true);
			marketOfferUI.SetSeparatorActive(true);
		}
	}
}
