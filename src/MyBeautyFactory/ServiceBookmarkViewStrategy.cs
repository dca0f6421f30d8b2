/*
 * Base of the bookmark looks: each subclass draws one state in SetView and calls ClearView first.
 * ClearView hides all nine indicators, panels and the icon, so a reused bookmark keeps nothing of
 * them from its previous state. Alpha, toggle and button are left to the subclass.
 */
namespace MyBeautyFactory
{
    public abstract class ServiceBookmarkViewStrategy
    {
        public abstract void SetView(ServiceBookmarkData serviceBookmarkData, ServiceBookmarkUI serviceBookmarkUI);

        public void ClearView(ServiceBookmarkUI bookmarkUI)
        {
            bookmarkUI.SetReadyIndicatorActive(false);
            bookmarkUI.SetOccupiedIndicatorActive(false);
            bookmarkUI.SetInProgressIndicatorActive(false);
            bookmarkUI.SetCompletedIndicatorActive(false);
            bookmarkUI.SetCoinsPanelActive(false);
            bookmarkUI.SetExpPanelActive(false);
            bookmarkUI.SetLockedIndicatorActive(false);
            bookmarkUI.SetEmptyIndicatorActive(false);
            bookmarkUI.SetServiceIconActive(false);
        }
    }
}
