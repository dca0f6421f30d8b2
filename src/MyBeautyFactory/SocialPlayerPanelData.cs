/*
 * Per-player inputs for one social player panel. The chosen viewStrategy reads the fields it needs
 * and ignores the rest.
 */
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class SocialPlayerPanelData {
		public string buttonText = string.Empty;
		public UnityAction onButtonClick;
		public UnityAction onAvatarClick;
		public UnityAction onDiscardClick;
		
		
		
		public bool isButtonGrayscale = false;
		public bool isFacebookFriend = false;
		
		
		public string playerName = string.Empty;
		
		public bool rejectInvitation = true;

		public string FacebookID = string.Empty;
		
		
		public PlayerAvatarData avatarData;

		public SocialPlayerPanelButtonUI.ButtonSoundType buttonSoundType;
		
		/// <summary>
		/// Required: SocialPlayerPanelController calls SetView on it with this same object.
		/// </summary>
		public SocialPlayerPanelViewStrategy viewStrategy;
		
		

	}
}
