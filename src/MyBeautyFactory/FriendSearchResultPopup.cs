/*
 * Holds the search-result popup's widgets and the localization terms it switches between. The body
 * text uses either the found or the not-found term. The found term gets the nickname as parameter
 * "0". The body text rect moves between two anchor layouts, and the buttons and avatar are wired
 * and shown through separate setters. Strategies call these setters in sequence.
 */
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;

namespace MyBeautyFactory
{
	public class FriendSearchResultPopup : MonoBehaviour
	{
		[SerializeField] private Localize bodyText = null;
		[SerializeField, I2.Loc.TermsPopup] string BodyTextFriendFound = null;
		[SerializeField, I2.Loc.TermsPopup] string BodyTextFriendNotFound = null;
		[SerializeField] private LocalizationParamsManager bodyTextParamManager = null;
		[SerializeField] private RectTransform bodyTextRectTransform = null;
		[SerializeField] private ButtonUI ExitButton = null;
		[SerializeField] private PlayerAvatarUI FriendFoundAvatar = null;
		[SerializeField] private ButtonUI OkButton = null;
		[SerializeField] private Localize popupTitle = null;
		[SerializeField, I2.Loc.TermsPopup] private string TitleTerm = null;

		public void SetPopupTitle()
		{
			popupTitle.SetTerm(TitleTerm);
		}

		public void SetFriendFoundBodyText(string friendsName)
		{
			bodyText.SetTerm(BodyTextFriendFound);
			// The nickname is set after the term, as localization parameter "0" for that term to
			// insert.
			bodyTextParamManager.SetParameterValue("0", friendsName);
		}

		public void SetFriendNotFoundBodyText()
		{
			bodyText.SetTerm(BodyTextFriendNotFound);
		}

		public void SetFriendAvatar(PlayerAvatarData data)
		{
			FriendFoundAvatar.SetPlayerAvatar(data);
		}

		public void SetFriendAvatarActive(bool setActive)
		{
			FriendFoundAvatar.SetPlayerAvatarActive(setActive);
		}

		public void SetBodyTextPositionForFriendFound()
		{
			bodyTextRectTransform.anchorMin = new Vector2(0.2383721f, 0.2383721f);
			bodyTextRectTransform.anchorMax = new Vector2(0.761628f, 0.3846154f);

			AdjustBodyTextPositonToAnchors();
		}

		public void SetBodyTextPositionForFriendNotFound()
		{
			// Both anchors span the full width at mid-height. Once the offsets are zeroed, the
			// rect has zero height.
			bodyTextRectTransform.anchorMin = new Vector2(0f, 0.5f);
			bodyTextRectTransform.anchorMax = new Vector2(1f, 0.5f);

			AdjustBodyTextPositonToAnchors();
		}

		public void SetOkButtonAction(UnityAction action)
		{
			OkButton.SetOnClickAction(action, false);
		}

		public void SetExitButtonAction(UnityAction action)
		{
			ExitButton.SetOnClickAction(action, false);
		}

		public void SetOkButtonActive(bool setActive)
		{
			OkButton.SetButtonActive(setActive);
		}

		public void SetExitButtonActive(bool setActive)
		{
			ExitButton.SetButtonActive(setActive);
		}

		/// <summary>
		/// Zeroing both offsets makes the rect match its anchor area exactly, so its placement
		/// comes only from the anchors just set. Each layout method calls this after changing
		/// anchors.
		/// </summary>
		private void AdjustBodyTextPositonToAnchors()
		{
			bodyTextRectTransform.offsetMin = Vector2.zero;
			bodyTextRectTransform.offsetMax = Vector2.zero;
		}
	}
}
