/*
 * Shows a finished service's bookmark. ClearView first hides every indicator, then the toggle and
 * icon are set, and only the completed indicator and the icon are turned on, at full opacity,
 * while the reward panels stay hidden.
 */
namespace MyBeautyFactory
{
    public class CompletedServiceBookmarkViewStrategy : ServiceBookmarkViewStrategy
    {
        public override void SetView(ServiceBookmarkData serviceBookmarkData, ServiceBookmarkUI serviceBookmarkUI)
        {
            ClearView(serviceBookmarkUI);
            serviceBookmarkUI.SetToggle(serviceBookmarkData.onToggleAction, serviceBookmarkData.isOn, serviceBookmarkData.toggleGroup, serviceBookmarkData.isToggleInteractable);
            serviceBookmarkUI.SetServiceIcon(serviceBookmarkData.serviceIcon);
            serviceBookmarkUI.SetCompletedIndicatorActive(true);
            serviceBookmarkUI.SetServiceIconActive(true);
            serviceBookmarkUI.SetAlpha(false);
        }
    }
}
