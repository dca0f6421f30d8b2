/*
 * Exposes the parts of one player panel as small setters, so view strategies can toggle and fill
 * them. It also owns a lazily created wise avatar. Button work is delegated to
 * SocialPlayerPanelButtonUI and avatar work to PlayerAvatarUI. Strategies are expected to hide
 * everything through ClearPanel first and then enable what they need, because setters that fill
 * content do not change visibility.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory {
	public class SocialPlayerPanelUI : MonoBehaviour {
		[SerializeField] 
		private GameObject addFriendsIcon;
		[SerializeField]
		private ButtonUI discardButton;
		[SerializeField] 
		private GameObject fbIcon;
		[SerializeField] 
		private GameObject giftCheckmarkIcon;
		[SerializeField] 
		private GameObject giftIcon;

		[SerializeField] 
		private GameObject giftIconWhite;
		[SerializeField]
		private Image panelBg;
		[SerializeField]
		private TextMeshProUGUI panelBottomLabel;
		[SerializeField]
		private SocialPlayerPanelButtonUI panelButton;
		[SerializeField]
		private PlayerAvatarUI playerAvatar;

		[SerializeField] 
		private Transform wiseAvatarParent;
		
		[SerializeField]
		private TextMeshProUGUI playerName;

		/// <summary>
		/// Null until the first SetWiseAvatar call, and reused after that.
		/// </summary>
		private GameObject wiseAvatar;
		

		
		public void SetPanelActive(bool setActive) {
			gameObject.SetActive(setActive);
		}

		public void SetFBIconActive(bool setActive) {
			fbIcon.SetActive(setActive);
		}

		public void SetAddFriendsIconIconActive(bool setActive) {
			addFriendsIcon.SetActive(setActive);
		}

		public void SetGiftIconActive(bool setActive) {
			giftIcon.SetActive(setActive);
		}

		/// <summary>
		/// giftIconWhite is optional, so the call does nothing when it is unassigned, unlike the
		/// other icon setters.
		/// </summary>
		public void SetGiftIconWhiteActive(bool setActive) {
			if (giftIconWhite == null) {
				return;
			}

			giftIconWhite.SetActive(setActive);
		}
		
		public void SetGiftCheckmarkIconActive(bool setActive) {
			giftCheckmarkIcon.SetActive(setActive);
		}

		public void SetPlayerAvatarActive(bool setActive) {
			playerAvatar.SetPlayerAvatarActive(setActive);
		}
		
		public void SetPlayerAvatarMaskActive(bool setActive) {
			playerAvatar.SetPlayerAvatarMaskActive(setActive);
		}

		
		public void SetPanelButtonActive(bool setActive) {
			panelButton.SetButtonActive(setActive);
		}

		public void SetDiscardButtonActive(bool setActive) {
			discardButton.SetButtonActive(setActive);
		}

		public void SetPlayerNameActive(bool setActive) {
			playerName.gameObject.SetActive(setActive);
		}

		public void SetPanelBottomLabelActive(bool setActive) {
			panelBottomLabel.gameObject.SetActive(setActive);
		}

		public void SetPlayerAvatar(PlayerAvatarData panelData) {
			
			playerAvatar.SetPlayerAvatar(panelData);
		}
		

		/// <summary>
		/// SetButton first chooses the view, background and sound, and then the term is localized
		/// and written to the label. Overwriting the label text does not change which element is
		/// shown.
		/// </summary>
		public void SetPanelButton(UnityAction onClick, SocialPlayerPanelButtonUI.ButtonViewType viewType, string buttonLabel,
			SocialPlayerPanelButtonUI.ButtonBgType bgType = SocialPlayerPanelButtonUI.ButtonBgType.common,
			SocialPlayerPanelButtonUI.ButtonSoundType soundType = SocialPlayerPanelButtonUI.ButtonSoundType.common) {
			
			panelButton.SetButton(onClick, viewType, bgType, soundType);

			panelButton.SetButtonLabel(ScriptLocalization.Get(buttonLabel));
		}
		
		/// <summary>
		/// This overload keeps the current label text and always uses the common background.
		/// </summary>
		public void SetPanelButton(UnityAction onClick, SocialPlayerPanelButtonUI.ButtonViewType viewType, 
			SocialPlayerPanelButtonUI.ButtonSoundType soundType = SocialPlayerPanelButtonUI.ButtonSoundType.common) {
			
			panelButton.SetButton(onClick, viewType, 
				SocialPlayerPanelButtonUI.ButtonBgType.common, soundType);
		}

		public void SetPanelButtonGrayscale(bool setGrayscale) {
			panelButton.SetButtonGrayscale(setGrayscale);

		}

		public void SetDiscardButton(UnityAction onClick) {
			discardButton.SetButton(onClick, 
				null, null, null,
				true, false);
		}

		public void SetPlayerName(string playerNameText) {
			playerName.text = playerNameText;
		}
		
		/// <summary>
		/// The prefab is instantiated once at the parent's local origin as its first sibling, so it
		/// draws behind the other children. onClick is bound only at creation; later calls just
		/// reactivate the existing instance and keep the first action.
		/// </summary>
		public void SetWiseAvatar(UnityAction onClick) {
			if (wiseAvatar == null) {
				wiseAvatar = Instantiate(ResourcesHolder.Get().wisePrefab, wiseAvatarParent);
				wiseAvatar.transform.localPosition = Vector3.zero;
				wiseAvatar.transform.SetAsFirstSibling();
				StaffAvatarUI staffAvatarUI = wiseAvatar.GetComponent<StaffAvatarUI>();
				staffAvatarUI.SetOnClick(onClick);
			}
			
			wiseAvatar.SetActive(true);
		}
		
		/// <summary>
		/// Only deactivates the avatar, keeping the instance for SetWiseAvatar to reuse.
		/// </summary>
		public void HideWiseAvater() {
			if (wiseAvatar != null) {
				wiseAvatar.SetActive(false);
			}
			
			
		}

		public void SetOnAvatarClickAction(UnityAction onClick) {
			playerAvatar.SetAvatarButton(onClick);
		}
		
		
	}
}
