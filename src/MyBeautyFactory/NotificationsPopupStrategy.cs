/*
 * Applies notifications popup data by turning on the popup's talk-button panel.
 */
namespace MyBeautyFactory
{
    public class NotificationsPopupStrategy
    {
        public void SetView(NotificationsPopupData data, NotificationsPopup popup)
        {
            popup.SetTalkButtonsPanelActive(true);
        }
    }
}
