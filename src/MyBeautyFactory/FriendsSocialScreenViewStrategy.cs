/*
 * Configures the social screen for the friends view. It resets the shared optional elements
 * through ClearScreen, then sets the title, close and bottom callbacks, the gift counter and the
 * friends header, and turns on only the elements this view uses.
 */
using Hospital;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace MyBeautyFactory {
	public class FriendsSocialScreenViewStrategy : SocialScreenViewStrategy {

		public FriendsSocialScreenViewStrategy() {
			
		}
		
		public override void SetView(SocialScreenData socialScreenData, 
			SocialScreenUI socialScreenUI) {
			
			// Clearing first matters because the mailbox view can leave the open-gifts or connect
			// Facebook button visible on the same SocialScreenUI.
			ClearScreen(socialScreenUI);
			
			socialScreenUI.SetTitle(ResourcesHolder.Get().lockitTerms.socialLockitTerms.friends);
			socialScreenUI.SetCloseButton(socialScreenData.closeButtonAction);
			socialScreenUI.SetBottomButton(socialScreenData.bottomButtonAction);
			socialScreenUI.SetGiftsToSendCounter(socialScreenData.giftsSent, socialScreenData.maxGiftsToSend);
			// Passing true selects the friends header sprite in SocialScreenUI.SetHeaderBg.
			socialScreenUI.SetHeaderBg(true);
			socialScreenUI.SetBottomButtonBadgeActive(socialScreenData.isBottomButtonBadgeactive);
			socialScreenUI.SetGiftsSentParamActive(true);
			socialScreenUI.SetFriendsHeaderIconActive(true);
			socialScreenUI.SetBottomButtonMailboxIconActive(true);
			
		}
	}
}
