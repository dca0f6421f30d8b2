/*
 * Confirm-chapter screen layout. After ClearScreen it fills the chat-style title and facility
 * icon, the confirm button and the staff speech text, then shows them along with the tasks list.
 * It calls SetCharacterAvatarChatPosition but not SetCharacterAvatar, so it only repositions the
 * avatar and passes no prefab.
 */
namespace MyBeautyFactory
{
    public class ConfirmChapterQuestsScreenViewStrategy : QuestsScreenViewStrategy
    {
        public override void SetView(QuestsScreenData questsScreenData, QuestsScreenUI questsScreenUI) {
            ClearScreen(questsScreenUI);
            questsScreenUI.SetScreenTitleLocChat(questsScreenData.screenTitleKey);
            questsScreenUI.SetFacilityIconChat(questsScreenData.facilityIcon);
            
            questsScreenUI.SetConfirmButton(questsScreenData.confirmChapterButtonData);
            questsScreenUI.SetStaffSpeechBubble(questsScreenData.staffSpeechBubbleText);
            
            questsScreenUI.SetCharacterAvatarChatPosition();
            
            questsScreenUI.SetScreenTitlePanelChatActive(true);
            questsScreenUI.SetConfirmChapterButtonActive(true);
            questsScreenUI.SetTasksScrollPanelManagerActive(true);
            questsScreenUI.SetStaffSpeechBubbleActive(true);
        }
    }
}
