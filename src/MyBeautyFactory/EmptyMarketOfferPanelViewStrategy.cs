/*
 * Fills a market offer panel for an empty slot. After ClearPanel it shows the empty icon, the
 * empty label and the ADD_OFFER button term; the buy button object shows only when buttonActive is
 * true.
 */
using MireTra;
namespace MyBeautyFactory {
	public class EmptyMarketOfferPanelViewStrategy : MarketOfferPanelViewStrategy {
		public override void SetView(MarketOfferData marketOfferData, MarketOfferPanelUI marketOfferUI) {
			ClearPanel(marketOfferUI);
			marketOfferUI.SetOfferButton(marketOfferData.buttonData);
			marketOfferUI.SetButtonText("ADD_OFFER");
			marketOfferUI.SetEmptySlotIconActive(true);
			marketOfferUI.SetEmptyLabelActive(true);
			marketOfferUI.SetBuyButtonObjectActive(marketOfferData.buttonActive);
			marketOfferUI.SetButtonTextActive(true);
		}
	}
}
