/*
 * Wraps the social screen's inspector widgets behind setters and getters, so strategies and the
 * controller can configure it without touching the hierarchy. Texts are set as terms on I2
 * Localize components, and the gift counter goes through a localization parameter. The header
 * background switches between two sprite references. Visibility setters only toggle objects and
 * content setters leave visibility alone, so callers set both.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using UnityEngine.Events;
using UnityEngine.Serialization;
using MireTra;

namespace MyBeautyFactory {
	public class SocialScreenUI : MonoBehaviour {

		/// <summary>
		/// Name of the localization parameter that receives the sent/total text.
		/// </summary>
		[SerializeField] 
		private string giftsSetntParamKey;
		
		[SerializeField] 
		private GameObject friendsHeaderIcon;
		[SerializeField] 
		private GameObject mailBoxHeaderIcon;
		[SerializeField] 
		private GameObject bottomButtonFriendsIcon;
		[SerializeField] 
		private GameObject bottomButtonMailboxIcon;
		
		[SerializeField]
		private Image headerBg;

		[SerializeField] 
		private Image emptyListImg;
		
		[SerializeField] 
		private ButtonUI connectFbButton;

		[SerializeField]
		private ButtonUI bottomButton;
		
		[SerializeField]
		private TogglableButtonsHorizontalPanelUI categoriesPanel;
		[SerializeField]
		private ButtonUI closeButton;
		[SerializeField]
		private Localize emptyListLabel;
		[SerializeField] 
		private Localize mailboxInfo;
		[SerializeField]
		private LocalizationParamsManager giftsToSendParam;
		[SerializeField] 
		private ButtonUI2 openGiftsButton;
		[SerializeField]
		private RecycledViewMenagerFriendsSimple playersScroll;
		[SerializeField]
		private Localize screenTitle;

		[SerializeField] 
		private ScriptableObjectArchitecture.SpriteReference friendsHeaderBgSprite;
		[SerializeField] 
		private ScriptableObjectArchitecture.SpriteReference mailboxHeaderBgSprite;
		
		[SerializeField] 
		private GameObject bottomButtonBadge;
		
		[SerializeField]
		private ScrollRect scroll;
		
		

		/// <summary>
		/// The getters return the serialized references directly, without null checks.
		/// </summary>
		public ScrollRect GetScroll() {
			return scroll;
		}
		public void SetScreenActive(bool setActive) {
			gameObject.SetActive(setActive);
		}

		public void SetBottomButtonBadgeActive(bool setActive) {
			bottomButtonBadge.SetActive(setActive);
		}
		
		public void SetFriendsHeaderIconActive(bool setActive) {
			friendsHeaderIcon.SetActive(setActive);
		}	
		
		public void SetMailBoxHeaderIconHeaderIconActive(bool setActive) {
			mailBoxHeaderIcon.SetActive(setActive);
		}	
		
		public void SetBottomButtonFriendsIconActive(bool setActive) {
			bottomButtonFriendsIcon.SetActive(setActive);
		}	
		
		public void SetBottomButtonMailboxIconActive(bool setActive) {
			bottomButtonMailboxIcon.SetActive(setActive);
		}	

		public void SetEmptyListImgActive(bool setActive) {
			emptyListImg.gameObject.SetActive(setActive);
		}
		
		public void SetConnectFbButtonActive(bool setActive) {
			connectFbButton.gameObject.SetActive(setActive);
		}

		public void SetEmptyListLabelActive(bool setActive) {
			emptyListLabel.gameObject.SetActive(setActive);
		}

		public void SetGiftsSentParamActive(bool setActive) {
			giftsToSendParam.gameObject.SetActive(setActive);
		}
		
		public void SetMailboxInfoActive(bool setActive) {
			mailboxInfo.gameObject.SetActive(setActive);
		}
		
		public void SetOpenGiftsButtonActive(bool setActive) {
			openGiftsButton.SetButtonActive(setActive);
		}

		/// <summary>
		/// For example, giftsSent 3 and totalGiftsCount 5 produce "3/5". Values are not clamped, so
		/// 7 and 5 produce "7/5".
		/// </summary>
		public void SetGiftsToSendCounter(int giftsSent, int totalGiftsCount) {
			giftsToSendParam.SetParameterValue(giftsSetntParamKey, 
				string.Format("{0}/{1}", giftsSent.ToString(), totalGiftsCount.ToString()) , true);
		}

		
		
		public void SetCloseButton(UnityAction onClick) {
			closeButton.SetButton(onClick, 
				null, null, null,
				true, false);
		}
		
		public void SetBottomButton(UnityAction onClick) {
			bottomButton.SetButton(onClick, 
				null, null, null,
				true, false);
		}

		public void SetOpenGiftsButton(ButtonUI2Data buttonData) {
			openGiftsButton.SetButton(buttonData);
		}

		public TogglableButtonsHorizontalPanelUI GetCategoriesPanel() {
			return categoriesPanel;
		}

		public RecycledViewMenagerFriendsSimple GetPlayersScroll() {
			return playersScroll;
		}

		/// <summary>
		/// screenTitle.SetTerm takes a term key, and the displayed text comes from localization.
		/// </summary>
		public void SetTitle(string term) {
			screenTitle.SetTerm(term, null);
		}
		
		public void SetEmptyListLabel(string term) {
			emptyListLabel.SetTerm(term, null);
		}
		
		/// <summary>
		/// true selects the friends sprite and false selects the mailbox sprite; no other header
		/// states exist.
		/// </summary>
		public void SetHeaderBg(bool isFriendsPopup) {
			headerBg.sprite = isFriendsPopup ? friendsHeaderBgSprite.Value : mailboxHeaderBgSprite.Value;
		}		
		
		/// <summary>
		/// Only the sprite changes here; visibility is set with SetEmptyListImgActive.
		/// </summary>
		public void SetEmptyListImg(Sprite icon) {
			emptyListImg.sprite = icon;
		}

		public void SetConnectFbButton(UnityAction onClick) {
			connectFbButton.SetButton(onClick, null, null, null, true, false);
		}
		
		public void SetMailboxInfo(string term) {
			mailboxInfo.SetTerm(term, null);
		}

	}
}
