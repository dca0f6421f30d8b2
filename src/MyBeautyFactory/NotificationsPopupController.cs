/*
 * Binds NotificationsPopupData to the NotificationsPopup view through the SmartUI view-holder
 * base. When the view is created, it hands the held data to a strategy if the popup view resolves.
 * When the view is destroyed, it deactivates its game object. It also forwards requests for the
 * speech bubble and the talk-button panel to the popup.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class NotificationsPopupController : IItemViewHolder<NotificationsPopupData, NotificationsPopup>
    {
        private NotificationsPopupStrategy viewStrategy = new NotificationsPopupStrategy();
        
        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        private void SetCardData(NotificationsPopupData data)
        {
            var infoUI = GetPopupUI();

            // If no popup UI resolves, the strategy is skipped and the view stays unconfigured.
            if (infoUI == null)
            {
                return;
            }

            viewStrategy.SetView(data, infoUI);
        }
        
        public StaffSpeechBubbleController GetStaffSpeechBubble()
        {
            // Precondition: the popup view must exist, because this getter has no null guard like
            // the one in SetCardData.
            var popup = GetPopupUI();
            return popup.GetStaffSpeechBubble();
        }

        public TalkButtonsPanelManager GetTalkButtonsPanelManager()
        {
            var popup = GetPopupUI();
            return popup.GetTalkButtonsPanelManager();
        }
        
        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
        
    }
}
