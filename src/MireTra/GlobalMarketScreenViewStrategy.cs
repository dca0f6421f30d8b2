/*
 * Draws the global market variant of the market screen. ClearScreen first hides the friends-offers
 * and refresh widgets. This strategy then fills the shared title, action text, close and tab
 * buttons, and turns those global-only widgets back on.
 */
using MyBeautyFactory;
namespace MireTra
{
    public class GlobalMarketScreenViewStrategy : MarketScreenViewStrategy
    {
        public override void SetView(IMarketScreenData marketScreenData, MarketScreenUI marketScreenUI)
        {
            // Direct cast: any other IMarketScreenData type throws InvalidCastException here;
            // MarketScreenController routes only GlobalMarketScreenData to this strategy.
            var data = (GlobalMarketScreenData) marketScreenData;
            ClearScreen(marketScreenUI);
            marketScreenUI.SetTitle(data.ScreenTitle);
            
            if(data.isInVisitingMode)
                marketScreenUI.SetBuyGoodsButtonText();
            else
                marketScreenUI.SetSellItemButtonText();

            marketScreenUI.SetCloseButton(data.OnButtonExit);

            marketScreenUI.SetPlayerMarketButton(data.PlayerMarketButtonData);
            marketScreenUI.SetGlobalMarketButton(data.GlobalMarketButtonData);
            // Passes false as the toggle's initial state on every draw, together with the stored
            // change callback.
            marketScreenUI.SetFriendsOffersToggle(data.OnFriendsOffersToggleValueChange, false);
            marketScreenUI.SetRefreshOffersButton(data.OnRefreshOffersButton, data.RefreshPrice, ResourcesHolder.Get().diamondSprite);

            marketScreenUI.SetFriendsOffersToggleActive(true);
            marketScreenUI.SetFriendsOffersLabelactive(true);
            marketScreenUI.SetRefreshOffersButtonActive(true);
            marketScreenUI.SetNewOffersTimerActive(true);
        }
    }
}
