/*
 * Offer card view: each method writes one part of the card (labels, icons, button, tier frame and
 * shine, or touch handlers), and most check their serialized reference first, so an unassigned one
 * is skipped silently instead of throwing. The card holds no state beyond those references; a view
 * strategy decides which setters to call and in what order.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;
using ScriptableObjectArchitecture;
using MyBeautyFactory;

namespace MireTra
{
	public class EnhancedOfferPanelUI : MonoBehaviour
	{
		[SerializeField] private GameObject buyButtonObject;

		[SerializeField] private GameObject bgAmountObject;

		[SerializeField] private GameObject priceWrapper;

		[SerializeField] private ButtonUI offerButton;

		[SerializeField] private TextMeshProUGUI offerNameLabel;

		[SerializeField] private TextMeshProUGUI offerAmountLabel;

		[SerializeField] private TextMeshProUGUI priceLabel;

		[SerializeField] private Localize buttonText;

		[SerializeField] private Image localOfferIcon;

		[SerializeField] private Image currencyIcon_BuyItemButton;

		/// <summary>
		/// Materials for the offer icon; SetLocalOfferIcon picks the grayscale one when asked,
		/// otherwise the default.
		/// </summary>
		[SerializeField] private MaterialReference defaultSpriteMaterial;
		[SerializeField] private MaterialReference grayscaleSpriteMaterial;

		[SerializeField] private Animator animator;

		[Header("Enhanced Type View")]
		[SerializeField] private Image offerFrame;
		[SerializeField] private Image offerShine;
		/// <summary>
		/// Indexed by tier minus one, so entry 0 serves tier 1.
		/// </summary>
		[SerializeField] private EnhancedTypeView[] enhancedTypeView;



		public void SetPriceWrapperActive(bool setActive)
		{
			if(priceWrapper)
			{
				priceWrapper.SetActive(setActive);
			}
		}

		public void SetButtonTextActive(bool setActive)
		{
			if(buttonText)
			{
				buttonText.gameObject.SetActive(setActive);
			}
		}

		public void SetMarketOfferPanelActive(bool setActive)
		{
			if(gameObject)
			{
				gameObject.SetActive(setActive);
			}
		}

		public void SetBuyButtonObjectActive(bool setActive)
		{
			if(buyButtonObject != null)
			{
				buyButtonObject.SetActive(setActive);
			}
		}

		public void SetOfferNameLabelActive(bool setActive)
		{
			if(offerNameLabel)
			{
				offerNameLabel.gameObject.SetActive(setActive);
			}
		}

		public void SetOfferAmountLabelActive(bool setActive)
		{
			if(offerAmountLabel)
			{
				offerAmountLabel.gameObject.SetActive(setActive);
			}
		}

		public void SetPriceLabelActive(bool setActive)
		{
			if(priceLabel)
			{
				priceLabel.gameObject.SetActive(setActive);
			}
		}

		public void SetLocalOfferIconActive(bool setActive)
		{
			if(localOfferIcon)
			{
				localOfferIcon.gameObject.SetActive(setActive);
			}
		}

		public void SetCurrencyIconActive_BuyItemButton(bool setActive)
		{
			if(currencyIcon_BuyItemButton)
			{
				currencyIcon_BuyItemButton.gameObject.SetActive(setActive);
			}
		}

		public void SetCurrencyIconActive_GetCashButton(bool setActive)
		{
			if(currencyIcon_BuyItemButton)
			{
				currencyIcon_BuyItemButton.gameObject.SetActive(setActive);
			}
		}

		public void SetBgAmountActive(bool setActive)
		{
			if(bgAmountObject)
			{
				bgAmountObject.SetActive(setActive);
			}
		}

		public void SetEnhancedTypeView(int tier)
		{
			// Tiers start at 1, so tier 1 maps to entry 0; with three entries, tier 3 uses entry
			// 2, while tier 0 or 4 falls outside the range and leaves frame and shine unchanged.
			var index = tier - 1;

			if(enhancedTypeView == null || enhancedTypeView.Length == 0 || index < 0 || index >= enhancedTypeView.Length)
			{
				return;
			}

			if (offerFrame)
			{
				offerFrame.sprite = enhancedTypeView[index].frameSprite;
			}

			if (offerShine)
			{
				offerShine.sprite = enhancedTypeView[index].shineSprite;
			}
		}


		public void SetOfferButton(UnityAction onClick)
		{
			if(offerButton != null)
			{
				// The click action is handed to ButtonUI.SetButton as given, null included.
				offerButton.SetButton(onClick);
			}
		}

		public void SetOfferNameLabel(string labelText)
		{
			if(offerNameLabel != null)
			{
				offerNameLabel.text = labelText;
			}
		}

		public void SetOfferAmountLabel(string labelText)
		{
			if(offerAmountLabel != null)
			{
				offerAmountLabel.text = labelText;
			}
		}

		public void SetPriceLabel(string labelText)
		{
			if(priceLabel != null)
			{
				priceLabel.text = labelText;
			}
		}



		/// <summary>
		/// isGrayscale defaults to false, so callers that omit it get the default material.
		/// </summary>
		public void SetLocalOfferIcon(Sprite iconSprite, bool isGrayscale = false)
		{
			if(localOfferIcon != null)
			{
				// Both material references are expected to be assigned, as only the Image is
				// checked before one of them is read.
				localOfferIcon.material = isGrayscale ? grayscaleSpriteMaterial.Value : defaultSpriteMaterial.Value;
				localOfferIcon.sprite = iconSprite;
			}
		}

		public void SetCurrencyIcon_BuyItemButton(Sprite iconSprite)
		{
			if(currencyIcon_BuyItemButton)
			{
				currencyIcon_BuyItemButton.sprite = iconSprite;
			}
		}

		public void SetCurrencyIcon_GetCashButton(Sprite iconSprite)
		{
			if(currencyIcon_BuyItemButton)
			{
				currencyIcon_BuyItemButton.sprite = iconSprite;
			}
		}



		/// <summary>
		/// Sets a localization term, not literal text; the shown string comes from that term.
		/// </summary>
		public void SetButtonText(string term)
		{
			if(buttonText)
			{
				buttonText.SetTerm(term);
			}
		}



		public void SetOnPointerDown(UnityAction action)
		{
			// The TouchHandler is looked up on each call, on this object or its children, and a
			// missing one makes the call do nothing.
			TouchHandler touchHandler = GetComponentInChildren<TouchHandler>();
			if(touchHandler != null)
			{
				touchHandler.SetOnPointerDownHandler(action);
			}
		}

		public void SetOnPointerUp(UnityAction action)
		{
			TouchHandler touchHandler = GetComponentInChildren<TouchHandler>();
			if(touchHandler != null)
			{
				touchHandler.SetOnPointerUpHandler(action);
			}
		}

		public void ClearTouchHandlers()
		{
			TouchHandler touchHandler = GetComponentInChildren<TouchHandler>();
			if(touchHandler != null)
			{
				touchHandler.ClearHanlders();
			}
		}

		public Animator GetAnimator()
		{
			return animator;
		}


		private void AdjustPositionToAnchors(RectTransform rectTransform)
		{
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
		}

		/// <summary>
		/// One tier's look: the shine and frame sprites applied by SetEnhancedTypeView; Name is not
		/// read by this class.
		/// </summary>
		[System.Serializable]
		public class EnhancedTypeView
		{
			public string Name;
			public Sprite shineSprite;
			public Sprite frameSprite;
		}
	}
}
