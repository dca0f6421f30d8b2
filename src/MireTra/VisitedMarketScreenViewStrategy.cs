/*
 * Draws the visited market with the same steps as the local strategy, except that the action
 * button shows the buy-goods term; the friends, refresh and timer widgets stay hidden from
 * ClearScreen.
 */
using MyBeautyFactory;
namespace MireTra
{
    public class VisitedMarketScreenViewStrategy : MarketScreenViewStrategy
    {
        public override void SetView(IMarketScreenData marketScreenData, MarketScreenUI marketScreenUI)
        {
            var data = (VisitedMarketScreenData) marketScreenData;
            ClearScreen(marketScreenUI);
            marketScreenUI.SetTitle(data.ScreenTitle);
            marketScreenUI.SetBuyGoodsButtonText();
            marketScreenUI.SetCloseButton(data.OnButtonExit);

            marketScreenUI.SetPlayerMarketButton(data.PlayerMarketButtonData);
            marketScreenUI.SetGlobalMarketButton(data.GlobalMarketButtonData);
        }
    }
}
