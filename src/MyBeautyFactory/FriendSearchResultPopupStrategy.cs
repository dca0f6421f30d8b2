/*
 * Base view strategy whose SetView hides the avatar, OK and exit controls, giving overrides that
 * call it a cleared popup to fill.
 */
namespace MyBeautyFactory
{
   public abstract class FriendSearchResultPopupStrategy
   {
		public virtual void SetView(FriendSearchResultPopupData data, FriendSearchResultPopup popup)
		{
			ClearPopup(popup);
		}

      private void ClearPopup(FriendSearchResultPopup popup)
      {
         popup.SetFriendAvatarActive(false);
         popup.SetOkButtonActive(false);
         popup.SetExitButtonActive(false);
      }
   }
}
