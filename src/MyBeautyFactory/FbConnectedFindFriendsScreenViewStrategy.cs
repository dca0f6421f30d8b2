/*
 * Fills the find-friends screen for a connected Facebook account: the Facebook panel switches to
 * its connected state, then the code label and four buttons take the data's values.
 */
namespace MyBeautyFactory
{
	public class FbConnectedFindFriendsScreenViewStrategy : FindFriendsScreenViewStrategy
	{
		public override void SetView(IFindFriendsScreenData findFriendsScreenData, FindFriendsScreenUI findFriendsScreenUI)
		{
			ClearScreen(findFriendsScreenUI);

			// Only interface members are read here, so unlike the not-connected strategy no cast
			// is needed.
			findFriendsScreenUI.GetFbPanel().SetConnectedView();
			findFriendsScreenUI.SetCodeLabel(findFriendsScreenData.PlayerCode);
			findFriendsScreenUI.SetBackButton(findFriendsScreenData.OnBackButtonClick);
			findFriendsScreenUI.SetCloseButton(findFriendsScreenData.OnCloseButtonClick);
			findFriendsScreenUI.SetShareCodeButton(findFriendsScreenData.OnShareCodeButtonClick);
			findFriendsScreenUI.SetEnterCodeButton(findFriendsScreenData.OnEnterCodeButtonClick);
		}
	}
}
