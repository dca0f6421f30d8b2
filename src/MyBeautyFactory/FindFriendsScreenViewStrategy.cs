/*
 * Base for find-friends screen strategies; each subclass fills the UI from its own data type.
 */
namespace MyBeautyFactory
{
	public abstract class FindFriendsScreenViewStrategy
	{
		public abstract void SetView(IFindFriendsScreenData findFriendsScreenData, FindFriendsScreenUI findFriendsScreenUI);

		protected void ClearScreen(FindFriendsScreenUI findFriendsScreenUI)
		{
		}
	}
}
