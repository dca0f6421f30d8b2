/*
 * Base for strategies that lay out the social screen. Subclasses implement SetView, and
 * ClearScreen hides the optional elements so switching views does not leave the previous view's
 * icons, buttons or badge visible.
 */
using UnityEngine;

namespace MyBeautyFactory {
	public abstract class SocialScreenViewStrategy {
		public abstract void SetView(SocialScreenData socialScreenData, SocialScreenUI socialScreenUI);

		/// <summary>
		/// Toggles visibility only. The title, header sprite and button callbacks are overwritten
		/// by the SetView implementations instead.
		/// </summary>
		protected void ClearScreen(SocialScreenUI socialScreenUI) {
			socialScreenUI.SetMailboxInfoActive(false);
			socialScreenUI.SetOpenGiftsButtonActive(false);
			socialScreenUI.SetGiftsSentParamActive(false);
			socialScreenUI.SetFriendsHeaderIconActive(false);
			socialScreenUI.SetMailBoxHeaderIconHeaderIconActive(false);
			socialScreenUI.SetBottomButtonFriendsIconActive(false);
			socialScreenUI.SetBottomButtonMailboxIconActive(false);
			socialScreenUI.SetConnectFbButtonActive(false);
			socialScreenUI.SetBottomButtonBadgeActive(false);

		}		
	}
}
