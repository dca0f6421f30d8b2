/*
 * Draws the player's own market: ClearScreen leaves the friends, refresh and timer widgets hidden,
 * and only the title, sell-item button text, close callback and both tab buttons are set.
 */
using MyBeautyFactory;
namespace MireTra
{
    public class LocalMarketScreenViewStrategy : MarketScreenViewStrategy
    {
        public override void SetView(IMarketScreenData marketScreenData, MarketScreenUI marketScreenUI)
        {
            var data = (LocalMarketScreenData) marketScreenData;
            ClearScreen(marketScreenUI);
            marketScreenUI.SetTitle(data.ScreenTitle);
            marketScreenUI.SetSellItemButtonText();
            marketScreenUI.SetCloseButton(data.OnButtonExit);
            marketScreenUI.SetPlayerMarketButton(data.PlayerMarketButtonData);
            marketScreenUI.SetGlobalMarketButton(data.GlobalMarketButtonData);
        }
    }
}
