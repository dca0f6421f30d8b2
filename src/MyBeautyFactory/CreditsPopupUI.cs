/*
 * Shows the version and build texts and wires the close button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
	public class CreditsPopupUI : MonoBehaviour
	{
		[SerializeField]
		private TextMeshProUGUI buildVersion;
		[SerializeField]
		private ButtonUI closeButton;
		[SerializeField]
		private TextMeshProUGUI version;

		public void SetBuildVersionText(string text)
		{
			// A null build string becomes empty before it is assigned; the version text has no
			// such guard.
			text = text ?? string.Empty;
			buildVersion.text = text;
		}

		public void SetCloseButton(UnityAction onClick)
		{
			closeButton.SetButton(onClick);
		}

		public void SetVersionText(string text)
		{
			version.text = text;
		}
	}
}
