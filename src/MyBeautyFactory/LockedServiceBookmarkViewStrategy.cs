/*
 * Draws a locked bookmark. After ClearView it wires the toggle and connects the separate button to
 * the data's onClick, which only this strategy among those here does. It then shows the locked
 * indicator and dims the bookmark.
 */
namespace MyBeautyFactory
{
    public class LockedServiceBookmarkViewStrategy : ServiceBookmarkViewStrategy
    {
        public override void SetView(ServiceBookmarkData serviceBookmarkData, ServiceBookmarkUI serviceBookmarkUI)
        {
            ClearView(serviceBookmarkUI);
            serviceBookmarkUI.SetToggle(serviceBookmarkData.onToggleAction, serviceBookmarkData.isOn, serviceBookmarkData.toggleGroup, serviceBookmarkData.isToggleInteractable);
            serviceBookmarkUI.SetButton(serviceBookmarkData.onClick);
            serviceBookmarkUI.SetLockedIndicatorActive(true);
            serviceBookmarkUI.SetAlpha(true);
        }
    }
}
