/*
 * Applies find-friends screen data through a strategy chosen by the data's exact runtime type. On
 * view creation it activates its GameObject and calls SetCardData. SetCardData looks the strategy
 * up in a dictionary keyed by the two data types and lets it fill the FindFriendsScreenUI.
 * Destroying the view only deactivates the GameObject. FindFriendInitializer also uses this class
 * to reach the player scroll and the empty-list label.
 */
using System.Collections.Generic;
using SmartUI;
using UnityEngine;



namespace MyBeautyFactory
{
	public class FindFriendsScreenController : IItemViewHolder<IFindFriendsScreenData, FindFriendsScreenUI>
	{
		/// <summary>
		/// The lookup uses GetType, so a subclass of either data type finds no strategy and only an
		/// error is logged.
		/// </summary>
		private IDictionary<System.Type, FindFriendsScreenViewStrategy> strategies = new Dictionary<System.Type, FindFriendsScreenViewStrategy>()
		{
			{ typeof(FbNotConnectedFindFriendsScreenData), new FbNotConnectedFindFriendsScreenViewStrategy() },
			{ typeof(FbConnectedFindFriendsScreenData), new FbConnectedFindFriendsScreenViewStrategy() }
		};
              
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

		protected virtual void SetCardData(IFindFriendsScreenData findFriendsScreenData)
		{
			FindFriendsScreenUI findFriendsScreenUI = GetPopupUI();

			// With no UI present, an error is logged and the screen is left untouched.
			if (findFriendsScreenUI == null)
			{
				UnityEngine.Debug.LogError("ui is null");
				return;
			}

			FindFriendsScreenViewStrategy viewStrategy;

			if (strategies.TryGetValue(findFriendsScreenData.GetType(), out viewStrategy))
			{
				viewStrategy.SetView(findFriendsScreenData, findFriendsScreenUI);
			}
			else
			{
				UnityEngine.Debug.LogError("View strategy not found");
			}

		}

		public SocialPlayersScrollPanelManager GetPlayersScroll()
		{
			FindFriendsScreenUI findFriendsScreenUI = GetPopupUI();

			if (findFriendsScreenUI == null)
			{
				UnityEngine.Debug.LogError("ui is null");
				return null;
			}

			return findFriendsScreenUI.GetPlayersScroll();
		}

		public void SetEmptyListLabelObjectActive(bool setActive)
		{
			FindFriendsScreenUI findFriendsScreenUI = GetPopupUI();
			findFriendsScreenUI.SetEmptyListLabelObjectActive(setActive);
		}

		public FindFriendsScreenUI GetFindFriendsScreenUI()
		{
			// Unity overloads == for its objects, so this also holds once the GameObject has been
			// destroyed.
			if (gameObject == null)
			{
				UnityEngine.Debug.LogError("controller is null");
				return null;
			}

			return gameObject.GetComponent<FindFriendsScreenUI>();
		}
	}
}
