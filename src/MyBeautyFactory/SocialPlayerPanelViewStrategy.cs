/*
 * Base for strategies that decide how a player panel looks. The subclasses here implement SetView
 * and call ClearPanel first, which hides every optional element so only the ones enabled
 * afterwards are visible.
 */
using Hospital;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace MyBeautyFactory {
	public abstract class SocialPlayerPanelViewStrategy {
		public abstract void SetView(SocialPlayerPanelData socialPlayerPanelData,
			SocialPlayerPanelUI socialPlayerPanelUI);
		
		/// <summary>
		/// Toggles visibility only. Texts, the avatar mask and the button's grayscale material keep
		/// their previous values, so a strategy that depends on them sets them itself.
		/// </summary>
		protected void ClearPanel(SocialPlayerPanelUI socialPlayerPanelUI) {
			
			socialPlayerPanelUI.SetFBIconActive(false);
			socialPlayerPanelUI.SetAddFriendsIconIconActive(false);
			socialPlayerPanelUI.SetGiftIconActive(false);
			socialPlayerPanelUI.SetGiftIconWhiteActive(false);
			socialPlayerPanelUI.SetGiftCheckmarkIconActive(false);
			socialPlayerPanelUI.SetPlayerAvatarActive(false);
			socialPlayerPanelUI.SetPanelButtonActive(false);
			socialPlayerPanelUI.SetDiscardButtonActive(false);
			socialPlayerPanelUI.SetPlayerNameActive(false);
			socialPlayerPanelUI.SetPanelBottomLabelActive(false);
			socialPlayerPanelUI.HideWiseAvater();
		}
		
	}
}
