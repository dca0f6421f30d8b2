/*
 * Wraps the alert popup's serialized widgets behind setters. Title and body take localization term
 * keys that the Localize components resolve. OK and contact clicks go through
 * ButtonUI2.SetOnClickAction with false as the second argument, while close uses
 * ButtonUI.SetButton.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class AlertPopupUI : MonoBehaviour {
		[SerializeField]
		private Localize alertInfo;

		[SerializeField]
		private Localize alertTitle;

		[SerializeField]
		private ButtonUI closeButton;

		[SerializeField]
		private ButtonUI2 okButton;

		[SerializeField]
		private ButtonUI2 contactButton;

		public void SetCloseButton(UnityAction onClick) {
			closeButton.SetButton(onClick);
		}

		public void SetOkButton(UnityAction onClick) {
			okButton.SetOnClickAction(onClick, false);
		}

		public void SetContactButtonActive(bool setActive) {
			contactButton.gameObject.SetActive(setActive);
		}

		public void SetContactButton(UnityAction onClick) {
			contactButton.SetOnClickAction(onClick, false);
		}

		public void SetAlertTitle(string titleKey) {
			alertTitle.SetTerm(titleKey);
		}

		public void SetAlertInfo(string infoKey) {
			alertInfo.SetTerm(infoKey);
		}
	}
}
