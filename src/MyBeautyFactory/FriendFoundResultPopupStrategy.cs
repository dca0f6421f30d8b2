/*
 * Fills the search-result popup for a found friend: title, body text with the nickname, both
 * button actions and the avatar. It then moves the body text to the found layout and shows the
 * buttons and avatar.
 */
namespace MyBeautyFactory
{
	public class FriendFoundResultPopupStrategy : FriendSearchResultPopupStrategy
	{
		public override void SetView(FriendSearchResultPopupData data, FriendSearchResultPopup popup)
		{
			base.SetView(data, popup);

			popup.SetPopupTitle();
			popup.SetFriendFoundBodyText(data.PlayerNickname);
			popup.SetOkButtonAction(data.onOkButtonClick);
			popup.SetExitButtonAction(data.onExitButtonClick);
			popup.SetFriendAvatar(data.friendFoundAvatar);


			popup.SetBodyTextPositionForFriendFound();
			popup.SetOkButtonActive(true);
			popup.SetExitButtonActive(true);
			popup.SetFriendAvatarActive(true);
		}
	}
}
