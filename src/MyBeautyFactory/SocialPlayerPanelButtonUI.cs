/*
 * Drives the action button inside a player panel. SetButton binds the click, picks a background
 * sprite and a click sound from inspector lookup lists, and shows the label, gift icon or invite
 * icon according to the view type. Both lookups fall back to the common entry when the requested
 * type has no match. Grayscale is applied separately by swapping materials.
 */
using System;
using System.Collections.Generic;
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace MyBeautyFactory {
	public class SocialPlayerPanelButtonUI : MonoBehaviour {
		
		[SerializeField]
		private ButtonUI button;
		[SerializeField]
		private Image buttonBg;
		[SerializeField]
		private Image giftIcon;
		[SerializeField] 
		private Image inviteIcon;
		[SerializeField]
		private TextMeshProUGUI label;
		[SerializeField]
		private UISound uiSound;
		
		/// <summary>
		/// Maps background types to sprites. SetButtonBg relies on a common entry as its fallback.
		/// </summary>
		[SerializeField]
		private List<BgTypeSpritePair> bgList = new List<BgTypeSpritePair>();
		
		[SerializeField]
		private List<SoundTypeAudioClipPair> audioClipsList = new List<SoundTypeAudioClipPair>();

		public enum ButtonBgType {
			common,
			facebook,
			addFriend
		}
		
		[Serializable]
		private struct BgTypeSpritePair {
			public ButtonBgType Key;
			public Sprite Value;
			public Sprite ValuePressed;
		}
		
		[Serializable]
		private struct SoundTypeAudioClipPair {
			public ButtonSoundType Key;
			public AudioClipReference Value;
		}
		
		public enum ButtonSoundType {
			common,
			sendGift,
			claimGift,
			invite
		}
		
		/// <summary>
		/// Chooses which content element is shown: the label, the gift icon or the invite icon.
		/// </summary>
		public enum ButtonViewType {
			label,
			gift,
			invite
		}
		
		public void SetButtonActive(bool setActive) {
			gameObject.SetActive(setActive);
		}

		public void SetButtonGrayscale(bool setGrayscale) {
			// Assigning null returns an Image to its default material. Only the background and
			// gift icon are grayed; the invite icon and label are not.
			buttonBg.material = setGrayscale ? ResourcesHolder.Get().GrayscaleMaterial : null;
			giftIcon.material = setGrayscale ? ResourcesHolder.Get().GrayscaleMaterial : null;
		}
		
		public void SetButtonLabel(string labelText) {
			label.text = labelText;
		}
		
		

		public void SetButton(UnityAction buttonAction, ButtonViewType viewType,
			ButtonBgType bgType = ButtonBgType.common, 
			ButtonSoundType soundType = ButtonSoundType.common) {
			
			button.SetButton(buttonAction, null, null, null,
				true, false);
			SetButtonBg(bgType);
			SetButtonSound(soundType);
			// Each view helper first hides all three elements, so only one remains visible. An
			// unlisted viewType leaves the elements as they were.
			switch (viewType) {
				case ButtonViewType.label:
					SetButtonLabelView();
					break;
				case ButtonViewType.gift:
					SetButtonGiftlView();
					break;
				case ButtonViewType.invite:
					SetButtonInviteView();
					break;
				default:
					break;
			}
		}

		private void SetButtonLabelView() {
			
			ClearButtonView();
			label.gameObject.SetActive(true);
		}
		
		private void SetButtonGiftlView() {
			
			ClearButtonView();
			giftIcon.gameObject.SetActive(true);
		}

		private void SetButtonInviteView() {
			
			ClearButtonView();
			inviteIcon.gameObject.SetActive(true);
		}

		private void ClearButtonView() {

			label.gameObject.SetActive(false);
			giftIcon.gameObject.SetActive(false);
			inviteIcon.gameObject.SetActive(false);

		}

		private void SetButtonBg(ButtonBgType bgtype) {
			// List.Find returns a default struct when nothing matches. For example, facebook with
			// no facebook entry uses the common sprite, and if common is missing too, the sprite
			// becomes null. An entry whose sprites are all null also equals default, so it falls
			// back to common as well.
			BgTypeSpritePair foundPair =  bgList.Find(x=> x.Key == bgtype);
			if (foundPair.Equals(default(BgTypeSpritePair))) {
				foundPair = bgList.Find(x=> x.Key == ButtonBgType.common);
			}
			buttonBg.sprite = foundPair.Value;
			
		}
		
		private void SetButtonSound(ButtonSoundType buttonSoundType) {
			// Same fallback as for backgrounds, so audioClipsList should contain a common entry
			// for foundPair.Value to hold a reference.
			SoundTypeAudioClipPair foundPair =  audioClipsList.Find(x=> x.Key == buttonSoundType);
			if (foundPair.Equals(default(SoundTypeAudioClipPair))) {
				foundPair = audioClipsList.Find(x => x.Key == ButtonSoundType.common);
			}
			uiSound.SetAudioClip(foundPair.Value.Value);
			
		}
	}
}
