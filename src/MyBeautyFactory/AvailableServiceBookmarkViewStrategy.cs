/*
 * Draws a bookmark for a service that can be chosen. After ClearView hides every indicator, it
 * wires the toggle and fills the icon and the coin and exp rewards. It then shows the reward
 * panels and the icon, and lets the data's isReady, isOccupied and isInProgress flags decide which
 * status indicators appear.
 */
namespace MyBeautyFactory
{
    public class AvailableServiceBookmarkViewStrategy : ServiceBookmarkViewStrategy
    {
        public override void SetView(ServiceBookmarkData serviceBookmarkData, ServiceBookmarkUI serviceBookmarkUI)
        {
            ClearView(serviceBookmarkUI);
            serviceBookmarkUI.SetToggle(serviceBookmarkData.onToggleAction, serviceBookmarkData.isOn, serviceBookmarkData.toggleGroup, serviceBookmarkData.isToggleInteractable);
            serviceBookmarkUI.SetServiceIcon(serviceBookmarkData.serviceIcon);
            serviceBookmarkUI.SetCoinsReward(serviceBookmarkData.coinsAmount);
            serviceBookmarkUI.SetExpReward(serviceBookmarkData.expAmount);
            serviceBookmarkUI.SetReadyIndicatorActive(serviceBookmarkData.isReady);
            serviceBookmarkUI.SetOccupiedIndicatorActive(serviceBookmarkData.isOccupied);
            serviceBookmarkUI.SetInProgressIndicatorActive(serviceBookmarkData.isInProgress);
            serviceBookmarkUI.SetCoinsPanelActive(true);
            serviceBookmarkUI.SetExpPanelActive(true);
            serviceBookmarkUI.SetServiceIconActive(true);
            // Full opacity. ClearView leaves alpha untouched, so each strategy has to set it
            // itself.
            serviceBookmarkUI.SetAlpha(false);
        }
    }
}
