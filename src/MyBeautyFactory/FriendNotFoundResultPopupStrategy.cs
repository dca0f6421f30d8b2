/*
 * Fills the search-result popup for a failed search: title, not-found body text and both button
 * actions. It then moves the body text and shows both buttons. The avatar's visibility is not set
 * here.
 */
using UnityEngine;

namespace MyBeautyFactory
{
	public class FriendNotFoundResultPopupStrategy : FriendSearchResultPopupStrategy
	{
		public override void SetView(FriendSearchResultPopupData data, FriendSearchResultPopup popup)
		{
			base.SetView(data, popup);

			popup.SetPopupTitle();
			popup.SetFriendNotFoundBodyText();
			popup.SetOkButtonAction(data.onOkButtonClick);
			popup.SetExitButtonAction(data.onExitButtonClick);


			popup.SetBodyTextPositionForFriendNotFound();
			popup.SetOkButtonActive(true);
			popup.SetExitButtonActive(true);
		}
	}
}
