/*
 * Carries what the search-result popup shows: nickname, avatar and two button actions. It also
 * holds a read-only strategy that the constructor fixes from the popup type, found or not found.
 * Any other type leaves the strategy null.
 */
using UnityEngine;


namespace MyBeautyFactory
{
	public class FriendSearchResultPopupData
	{
		public readonly FriendSearchResultPopupStrategy strategy;
		public string PlayerNickname;
		public PlayerAvatarData friendFoundAvatar = null;
		public UnityEngine.Events.UnityAction onExitButtonClick = null;
		public UnityEngine.Events.UnityAction onOkButtonClick = null;


		public FriendSearchResultPopupData(FriendSearchPopupType popupType)
		{
			switch (popupType)
			{
				case FriendSearchPopupType.FriendFound:
					strategy = new FriendFoundResultPopupStrategy();
					break;

				case FriendSearchPopupType.FriendNotFound:
					strategy = new FriendNotFoundResultPopupStrategy();
					break;
				default:
					break;
			}
		}
	}
}
