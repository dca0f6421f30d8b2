/*
 * Holds serialized references to the renovate popup's area image, currency icon, subtitle and two
 * buttons, exposing one setter per element that RenovatePopupViewStrategy calls to fill the popup.
 */
using SimpleUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MireTra
{
	using UnityEngine.Events;

	public class RenovatePopupUI : MonoBehaviour
	{
		#region Public methods

		#region Private Fields

		[SerializeField]
		private Image areaSprite;

		[SerializeField]
		private ButtonUI closeButton;

		[SerializeField]
		private Image currencySprite;

		[SerializeField]
		private ButtonUI renovateButton;

		[SerializeField]
		private TextMeshProUGUI subtitle;

		#endregion

		public void SetCloseButton(UnityAction onClick)
		{
			closeButton.SetButton(onClick, null, null);
		}

		/// <summary>
		/// Unlike the close button, which passes null, the renovate button receives the price
		/// string as its second argument.
		/// </summary>
		public void SetRenovateButton(UnityAction onClick, string price)
		{
			renovateButton.SetButton(onClick, price, null);
		}

		public void SetAreaSprite(Sprite areaSprite)
		{
			this.areaSprite.sprite = areaSprite;
		}

		public void SetCurrencySprite(Sprite currencyIcon)
		{
			currencySprite.sprite = currencyIcon;
		}

		public void SetSubtitle(string subtitleText)
		{
			subtitle.text = subtitleText;
		}

		#endregion
	}
}
