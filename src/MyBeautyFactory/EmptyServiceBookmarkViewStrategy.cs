/*
 * Draws a placeholder bookmark. After ClearView only the empty indicator shows, the toggle is
 * still wired from the data, and the bookmark is drawn at the transparent alpha.
 */
namespace MyBeautyFactory
{
    public class EmptyServiceBookmarkViewStrategy : ServiceBookmarkViewStrategy
    {
        public override void SetView(ServiceBookmarkData serviceBookmarkData, ServiceBookmarkUI serviceBookmarkUI)
        {
            ClearView(serviceBookmarkUI);
            serviceBookmarkUI.SetToggle(serviceBookmarkData.onToggleAction, serviceBookmarkData.isOn, serviceBookmarkData.toggleGroup, serviceBookmarkData.isToggleInteractable);
            serviceBookmarkUI.SetEmptyIndicatorActive(true);
            serviceBookmarkUI.SetAlpha(true);
        }
    }
}
