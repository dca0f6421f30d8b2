/*
 * Fills a FrindshipManagementUI from friendship data. It first hides the avatar, OK and exit
 * controls. It then sets the title, the body with the friend's name, the button actions and the
 * avatar, and finally turns the avatar and all three buttons on.
 */
namespace MyBeautyFactory
{
   public class FriendshipManagementViewStrategy
   {
      public void SetView(FriendshipManagementData data, FrindshipManagementUI popup)
      {
         ClearPopup(popup);
         popup.SetPopupTitle(data.title);
         popup.SetFriendFoundBodyText(data.body, data.PlayerNickname);
         popup.SetOkButtonAction(data.onOkButtonClick);
         popup.SetNoButtonAction(data.onNoButtonClick);
         popup.SetExitButtonAction(data.onExitButtonClick);
         popup.SetFriendAvatar(data.friendAvatar);

         // Activation comes after every value is set, so the controls appear already filled.
         popup.SetOkButtonActive(true);
         popup.SetNoButtonActive(true);
         popup.SetFriendAvatarActive(true);
         popup.SetExitButtonActive(true);
      }

      private void ClearPopup(FrindshipManagementUI popup)
      {
         popup.SetFriendAvatarActive(false);
         popup.SetOkButtonActive(false);
         popup.SetExitButtonActive(false);
      }
   }
}
