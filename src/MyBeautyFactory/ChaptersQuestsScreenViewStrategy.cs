/*
 * Chapter list screen layout. After ClearScreen it fills the backlog-style title and facility icon
 * and wires the close button. It passes the avatar prefab and resetAvatar flag to
 * SetCharacterAvatar and places the avatar in the backlog position. It then switches on the title
 * panel, close button, chapter list and staff portraits.
 */
namespace MyBeautyFactory
{
    public class ChaptersQuestsScreenViewStrategy : QuestsScreenViewStrategy
    {
        public override void SetView(QuestsScreenData questsScreenData, QuestsScreenUI questsScreenUI) {
            ClearScreen(questsScreenUI);
            questsScreenUI.SetScreenTitleLocBacklog(questsScreenData.screenTitleKey);
            questsScreenUI.SetFacilityIconBacklog(questsScreenData.facilityIcon);
            
            questsScreenUI.SetCloseButton(questsScreenData.closeButtonAction);
            
            questsScreenUI.SetCharacterAvatar(questsScreenData.characterAvatarPrefab, questsScreenData.resetAvatar);
            questsScreenUI.SetCharacterAvatarBacklogPosition();
            
            questsScreenUI.SetScreenTitlePanelBacklogActive(true);
            questsScreenUI.SetCloseButtonActive(true);
            questsScreenUI.SetChapterPanelsScrollManagerActive(true);
            questsScreenUI.SetStaffPrtraitsScrollPanelActive(true);
        }
    }
}
