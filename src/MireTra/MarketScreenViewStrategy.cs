/*
 * Base for screen layouts. ClearScreen hides the friends-offers label and toggle, the refresh
 * button and the new-offers timer, so each SetView starts without these global-only widgets and
 * turns on only what it needs.
 */
using MyBeautyFactory;
namespace MireTra
{
    public abstract class MarketScreenViewStrategy
    {
        public abstract void SetView(IMarketScreenData marketScreenData, MarketScreenUI marketScreenUI);

        protected void ClearScreen(MarketScreenUI marketScreenUI)
        {
            marketScreenUI.SetFriendsOffersLabelactive(false);
            marketScreenUI.SetRefreshOffersButtonActive(false);
            marketScreenUI.SetFriendsOffersToggleActive(false);
            marketScreenUI.SetNewOffersTimerActive(false);
        }
    }
}
