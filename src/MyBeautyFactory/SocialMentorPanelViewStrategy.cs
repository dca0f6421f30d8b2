/*
 * Sets a player panel up as the mentor entry. After ClearPanel, it fills and shows the player
 * avatar without its mask, shows the name, and adds the wise avatar with the data's onAvatarClick.
 */
using Hospital;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace MyBeautyFactory {
	public class SocialMentorPanelViewStrategy : SocialPlayerPanelViewStrategy {
		
		public SocialMentorPanelViewStrategy() {
			
		}
		
		public override void SetView(SocialPlayerPanelData socialPlayerPanelData, 
			SocialPlayerPanelUI socialPlayerPanelUI) {
			
			 ClearPanel(socialPlayerPanelUI);

			 socialPlayerPanelUI.SetPlayerAvatar(socialPlayerPanelData.avatarData);

			 socialPlayerPanelUI.SetPlayerName(socialPlayerPanelData.playerName);
			 

			 // The click action is bound only when the wise avatar is first instantiated, and a
			 // reused panel keeps its first action.
			 socialPlayerPanelUI.SetWiseAvatar(socialPlayerPanelData.onAvatarClick);
			 socialPlayerPanelUI.SetPlayerAvatarMaskActive(false);
			 socialPlayerPanelUI.SetPlayerAvatarActive(true);
			 socialPlayerPanelUI.SetPlayerNameActive(true);
		}
		
		
		
	}
}
