/*
 * Holds the data for the find-friends screen when Facebook is connected: a player code that starts
 * as an empty string, and back, close, enter-code and share-code click actions. Each is read and
 * written through a pass-through property. FindFriendInitializer fills it, and the connected view
 * strategy reads it.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
	public class FbConnectedFindFriendsScreenData : IFindFriendsScreenData
	{
		private string playerCode = string.Empty;

		private UnityAction onBackButtonClick;
		private UnityAction onCloseButtonClick;
		private UnityAction onEnterCodeButtonClick;
		private UnityAction onShareCodeButtonClick;

		public string PlayerCode
		{
			get
			{
				return playerCode;
			}

			set
			{
				playerCode = value;
			}
		}

		public UnityAction OnBackButtonClick
		{
			get
			{
				return onBackButtonClick;
			}

			set
			{
				onBackButtonClick = value;
			}
		}

		public UnityAction OnCloseButtonClick
		{
			get
			{
				return onCloseButtonClick;
			}

			set
			{
				onCloseButtonClick = value;
			}
		}

		public UnityAction OnShareCodeButtonClick
		{
			get
			{
				return onShareCodeButtonClick;
			}

			set
			{
				onShareCodeButtonClick = value;
			}
		}

		public UnityAction OnEnterCodeButtonClick
		{
			get
			{
				return onEnterCodeButtonClick;
			}

			set
			{
				onEnterCodeButtonClick = value;
			}
		}
	}
}
