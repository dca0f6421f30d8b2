/*
 * Binds DialoguePopupData to a DialoguePopupUI through the view-holder base. On creation it shows
 * its GameObject and lets the strategy carried in the data decide which parts of the popup appear.
 * On destruction it hides the GameObject. It also hands out the popup's speech bubble and panel
 * managers.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using SimpleUI;
using SmartUI;

namespace MyBeautyFactory
{
    public class DialoguePopupController : IItemViewHolder<DialoguePopupData, DialoguePopupUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(DialoguePopupData data)
        {
            DialoguePopupUI popup = GetPopupUI();
            // Requires both a popup and data.viewStrategy; this method does not check either for
            // null.
            data.viewStrategy.SetView(data, popup);
        }

        public StaffSpeechBubbleController GetStaffSpeechBubble()
        {
            DialoguePopupUI popup = GetPopupUI();
            return popup.GetStaffSpeechBubble();
        }

        public TalkButtonsPanelManager GetTalkButtonsPanelManager()
        {
            DialoguePopupUI popup = GetPopupUI();
            return popup.GetTalkButtonsPanelManager();
        }

        public TasksScrollPanelManager GetTasksScrollPanelManager()
        {
            DialoguePopupUI popup = GetPopupUI();
            return popup.GetTasksScrollPanelManager();
        }
    }
}
