/*
 * Configures the social screen as the mailbox view. After ClearScreen hides the optional elements,
 * it sets the mailbox title, the buttons and the mailbox header. It then shows the open-gifts and
 * connect Facebook buttons only when their conditions hold.
 */
using Hospital;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace MyBeautyFactory {
	public class GiftsSocialScreenViewStrategy : SocialScreenViewStrategy {

		public GiftsSocialScreenViewStrategy() {
			
		}
		
		public override void SetView(SocialScreenData socialScreenData, 
			SocialScreenUI socialScreenUI) {
			
			ClearScreen(socialScreenUI);
			
			socialScreenUI.SetTitle(ResourcesHolder.Get().lockitTerms.socialLockitTerms.mailbox);

			socialScreenUI.SetCloseButton(socialScreenData.closeButtonAction);
			socialScreenUI.SetBottomButton(socialScreenData.bottomButtonAction);
			// Passing false selects the mailbox header sprite.
			socialScreenUI.SetHeaderBg(false);
			socialScreenUI.SetConnectFbButton(socialScreenData.connectFbButtonAction);
			
			socialScreenUI.SetMailBoxHeaderIconHeaderIconActive(true);
			socialScreenUI.SetBottomButtonFriendsIconActive(true);
			
			// Without open-gifts data, the button stays hidden as ClearScreen left it.
			if (socialScreenData.openGiftsButtonData != null) {
				socialScreenUI.SetOpenGiftsButton(socialScreenData.openGiftsButtonData);
				socialScreenUI.SetOpenGiftsButtonActive(true);

			}

			// The button shows only while the account is not connected to Facebook.
			socialScreenUI.SetConnectFbButtonActive(!AccountManager.Instance.IsFacebookConnected);

		}
	}
}
