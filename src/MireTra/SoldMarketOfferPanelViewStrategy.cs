/*
 * Draws a sold offer card. The offer icon is rendered with the grayscale material, and the sold
 * label, name and separator are shown. Price, amount and action buttons stay hidden from
 * ClearPanel, and the local tag appears only when offerTag is not none.
 */
using MyBeautyFactory;
namespace MireTra
{
    public class SoldMarketOfferPanelViewStrategy : MarketOfferPanelViewStrategy
    {
        public override void SetView(MarketOfferData marketOfferData, MarketOfferPanelUI marketOfferUI)
        {
            ClearPanel(marketOfferUI);
            marketOfferUI.SetOfferButton(marketOfferData.buttonData);
            marketOfferUI.SetLocalOfferIcon(marketOfferData.offerIcon, true);
            marketOfferUI.SetOfferNameLabel(marketOfferData.offerName);
            marketOfferUI.SetLocalOfferTag(marketOfferData.offerTag);

            marketOfferUI.SetSoldLabelActive(true);
            marketOfferUI.SetLocalOfferIconActive(true);
            marketOfferUI.SetOfferNameLabelActive(true);
            marketOfferUI.SetSeparatorActive(true);
        }
    }
}
