/*
 * Holds the data for the find-friends screen when Facebook is not connected. It carries the same
 * code and four click actions as the connected data, plus a reward text and a connect-Facebook
 * action. Strings start empty and actions start null. FindFriendInitializer sets the reward to x5
 * and fills the shared fields. The not-connected view strategy casts to this type and overwrites
 * the connect action before reading it.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
	public class FbNotConnectedFindFriendsScreenData : IFindFriendsScreenData
	{
		private string fbReward = string.Empty;
		private string playerCode = string.Empty;

		private UnityAction onBackButtonClick;
		private UnityAction onCloseButtonClick;
		private UnityAction onConnectFbButtonClick;
		private UnityAction onEnterCodeButtonClick;
		private UnityAction onShareCodeButtonClick;

		public string FbReward
		{
			get
			{
				return fbReward;
			}

			set
			{
				fbReward = value;
			}
		}

		/// <summary>
		/// Any value set here before SetView runs is replaced, because the view strategy assigns
		/// its own handler.
		/// </summary>
		public UnityAction OnConnectFbButtonClick
		{
			get
			{
				return onConnectFbButtonClick;
			}

			set
			{
				onConnectFbButtonClick = value;
			}
		}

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
