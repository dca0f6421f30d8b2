/*
 * Sets up the quests screen in its talk layout. After the base ClearScreen, it fills the chat
 * title from a key, the facility icon, the speech bubble text and the character avatar, moves the
 * avatar to its chat position, then shows the title panel, the talk buttons panel and the speech
 * bubble.
 */
namespace MyBeautyFactory
{

	public class TalkQuestsScreenViewStrategy : QuestsScreenViewStrategy
	{


		public TalkQuestsScreenViewStrategy() { }


		public override void SetView(QuestsScreenData questsScreenData, QuestsScreenUI questsScreenUI)
		{
			ClearScreen(questsScreenUI);

			questsScreenUI.SetScreenTitleLocChat(questsScreenData.screenTitleKey);
			questsScreenUI.SetFacilityIconChat(questsScreenData.facilityIcon);
			questsScreenUI.SetStaffSpeechBubble(questsScreenData.staffSpeechBubbleText);
			questsScreenUI.SetCharacterAvatar(questsScreenData.characterAvatarPrefab, questsScreenData.resetAvatar);
			questsScreenUI.SetCharacterAvatarChatPosition();
			
			questsScreenUI.SetScreenTitlePanelChatActive(true);
			questsScreenUI.SetTalkButtonsPanelManagerActive(true);
			questsScreenUI.SetStaffSpeechBubbleActive(true);
		}
	}
}
