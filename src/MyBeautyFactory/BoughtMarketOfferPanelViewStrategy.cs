/*
 * Fills a market offer panel for an offer another player has bought. After ClearPanel it puts the
 * price on the income label beside a coin icon and sets the buyer's avatar, name and local offer
 * tag. It then activates these together with the get-cash button and separator.
 */
using Hospital;
using MireTra;

namespace MyBeautyFactory {
	public class BoughtMarketOfferPanelViewStrategy : MarketOfferPanelViewStrategy {
		public override void SetView(MarketOfferData marketOfferData, MarketOfferPanelUI marketOfferUI) {
			ClearPanel(marketOfferUI);
			marketOfferUI.SetOfferButton(marketOfferData.buttonData);
			marketOfferUI.SetCurrencyIcon_GetCashButton(ResourcesHolder.Get().coinSprite);
			marketOfferUI.SetIncomeCashLabel(marketOfferData.price);
			marketOfferUI.SetBuyerAvatar(marketOfferData.buyerAvatarData);
			marketOfferUI.SetBuyerNameLabel(marketOfferData.buyerName);
			marketOfferUI.SetLocalOfferTag(marketOfferData.offerTag);
			marketOfferUI.SetBuyerAvatarActive(true);
			marketOfferUI.SetBuyerNameLabelActive(true);
			marketOfferUI.SetCurrencyIconActive_GetCashButton(true);
			marketOfferUI.SetIncomeCashLabelActive(true);
			marketOfferUI.SetGetCashButtonObjectActive(true);
			marketOfferUI.SetSeparatorActive(true);
		}
	}
}
