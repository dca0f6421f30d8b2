/*
 * Fills the find-friends screen for a player without a Facebook connection. It casts the data to
 * the not-connected type and installs its own connect handler. It then puts the Facebook panel
 * into its not-connected state with that handler and the reward text, and sets the code label and
 * four buttons.
 */
using UnityEngine.Events;


namespace MyBeautyFactory
{
	public class FbNotConnectedFindFriendsScreenViewStrategy : FindFriendsScreenViewStrategy
	{
		public override void SetView(IFindFriendsScreenData findFriendsScreenData, FindFriendsScreenUI findFriendsScreenUI)
		{
			// The hard cast throws InvalidCastException on any other type. The controller's
			// exact-type lookup sends only FbNotConnectedFindFriendsScreenData here.
			FbNotConnectedFindFriendsScreenData fbNotConnectedfindFriendsScreenData = (FbNotConnectedFindFriendsScreenData)findFriendsScreenData;

			ClearScreen(findFriendsScreenUI);

			// The connect button always gets this class's handler, replacing whatever the data
			// held.
			fbNotConnectedfindFriendsScreenData.OnConnectFbButtonClick = ConnectToFacebook;

			findFriendsScreenUI.GetFbPanel().SetNotConnectedView(fbNotConnectedfindFriendsScreenData.OnConnectFbButtonClick, fbNotConnectedfindFriendsScreenData.FbReward);
			findFriendsScreenUI.SetCodeLabel(fbNotConnectedfindFriendsScreenData.PlayerCode);
			findFriendsScreenUI.SetBackButton(fbNotConnectedfindFriendsScreenData.OnBackButtonClick);
			findFriendsScreenUI.SetCloseButton(fbNotConnectedfindFriendsScreenData.OnCloseButtonClick);
			findFriendsScreenUI.SetShareCodeButton(fbNotConnectedfindFriendsScreenData.OnShareCodeButtonClick);
			findFriendsScreenUI.SetEnterCodeButton(fbNotConnectedfindFriendsScreenData.OnEnterCodeButtonClick);
		}

		private void ConnectToFacebook()
		{
			Hospital.AccountManager.Instance.ConnectToFacebook(true, SocialEntryPoint.AddFriends);
		}
	}
}
