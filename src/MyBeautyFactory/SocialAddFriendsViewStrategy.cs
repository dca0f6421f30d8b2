/*
 * Sets a player panel up as an add-friends entry. After ClearPanel hides everything, it gives the
 * panel button a label view, the add-friends background, and the data's click action and sound. It
 * then shows the button and the add-friends icon.
 */
using Hospital;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace MyBeautyFactory {
	public class SocialAddFriendsViewStrategy : SocialPlayerPanelViewStrategy {
		
		public SocialAddFriendsViewStrategy() {
			
		}
		
		public override void SetView(SocialPlayerPanelData socialPlayerPanelData,
			SocialPlayerPanelUI socialPlayerPanelUI) {
			
			 ClearPanel(socialPlayerPanelUI);
			
			 // SetPanelButton passes this value through ScriptLocalization.Get, so it must be a
			 // localization term rather than display text.
			 socialPlayerPanelUI.SetPanelButton(socialPlayerPanelData.onButtonClick,
			 	SocialPlayerPanelButtonUI.ButtonViewType.label, 
			 	ResourcesHolder.Get().lockitTerms.socialLockitTerms.addFriends, 
			 	SocialPlayerPanelButtonUI.ButtonBgType.addFriend, 
			 	socialPlayerPanelData.buttonSoundType);
			 socialPlayerPanelUI.SetPanelButtonGrayscale(socialPlayerPanelData.isButtonGrayscale);
			 socialPlayerPanelUI.SetAddFriendsIconIconActive(true);
			 socialPlayerPanelUI.SetPanelButtonActive(true);
		}
	}
}
