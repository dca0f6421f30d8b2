/*
 * Fills a market offer panel for an offer listed by another player in the global market. After
 * ClearPanel it sets the coin price, item icon, amount, name and global tag, and adds the seller's
 * avatar and name. It activates all of these together with the buy button, seller panel,
 * separator, amount background and price wrapper.
 */
using Hospital;
using MireTra;

namespace MyBeautyFactory {
	public class GlobalMarketOfferPanelViewStrategy : MarketOfferPanelViewStrategy {
		public override void SetView(MarketOfferData marketOfferData, MarketOfferPanelUI marketOfferUI) {
			ClearPanel(marketOfferUI);
			marketOfferUI.SetOfferButton(marketOfferData.buttonData);
			marketOfferUI.SetCurrencyIcon_BuyItemButton(ResourcesHolder.Get().coinSprite);
			marketOfferUI.SetPriceLabel(marketOfferData.price);
			marketOfferUI.SetGlobalOfferIcon(marketOfferData.offerIcon, false);
			marketOfferUI.SetOfferAmountLabel(marketOfferData.offerAmount);
			marketOfferUI.SetGlobalOfferTag(marketOfferData.offerTag);
			marketOfferUI.SetOfferNameLabel(marketOfferData.offerName);
			// Of the strategies shown, only this one fills and shows seller avatar and name.
			marketOfferUI.SetSellerAvatar(marketOfferData.sellerAvatarData);
			marketOfferUI.SetSellerName(marketOfferData.sellerName);
			marketOfferUI.SetCurrencyIconActive_BuyItemButton(true);
			marketOfferUI.SetPriceLabelActive(true);
			marketOfferUI.SetGlobalOfferIconActive(true);
			marketOfferUI.SetOfferAmountLabelActive(true);
			marketOfferUI.SetOfferNameLabelActive(true);
			marketOfferUI.SetSellerAvatarActive(true);
			marketOfferUI.SetSellerNameActive(true);
			marketOfferUI.SetBuyButtonObjectActive(true);
			marketOfferUI.SetSellerPanelActive(true);
			marketOfferUI.SetSeparatorActive(true);
			marketOfferUI.SetBgAmountActive(true);
			marketOfferUI.SetPriceWrapperActive(true);
		}
	}
}
