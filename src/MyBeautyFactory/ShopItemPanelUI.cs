/*
 * Holds the serialized elements of a shop card and the setters that the view strategies call to
 * fill it. Visibility is switched element by element. Texts, sprites, positions, colours,
 * materials and the click sound stay as last set, so a strategy clears visibility with ClearPanel
 * and then sets everything it needs. Localized values go into LocalizationParamsManager parameters
 * named by the two tag fields.
 */
using UnityEngine;
using TMPro;
using ScriptableObjectArchitecture;
using UnityEngine.UI;
using I2.Loc;

namespace MyBeautyFactory {
	public class ShopItemPanelUI : MonoBehaviour {
		#region Global Properties

		/// <summary>
		/// SetClickSound maps each value to one serialized clip.
		/// </summary>
		public enum SoundType
		{
			confirm,
			locked,
			notInteractable,
		}
		#endregion

		#region Data Members

		[SerializeField] private GameObject bonusProfitLabel = null;
		[SerializeField] private ButtonUI buyButton = null;
		[SerializeField] private GameObject buyButtonGFX = null;
		/// <summary>
		/// cardBg is the basic background. specialCardBg shows either specialBgSprite or
		/// IAPBgSprite, as chosen in SetCardBg.
		/// </summary>
		[SerializeField] private Image cardBg = null;
		[SerializeField] private Image specialCardBg = null;
		[SerializeField] private Sprite specialBgSprite = null;
		[SerializeField] private Sprite IAPBgSprite = null;
		[SerializeField] private GameObject commonSeparator = null;
		/// <summary>
		/// Clip references read by SetClickSound; confirm, locked and notInteractable each pick
		/// their own.
		/// </summary>
		[SerializeField] private AudioClipReference confirmSound = null;
		/// <summary>
		/// Label colour used when SetPopupGrayscale gets false; grayscaleFontColor is used when it
		/// gets true.
		/// </summary>
		[SerializeField] private ColourReference defaultFontColor = null;
		[SerializeField] private Material defaultGfxMaterial = null;
		/// <summary>
		/// Name of the parameter in the profit info text that SetProfitInfo fills.
		/// </summary>
		[SerializeField] private string profitParamLocTag = "CHANCE";
		[SerializeField] private ColourReference grayscaleFontColor = null;
		[SerializeField] private Material grayscaleGfxMaterial = null;
		[SerializeField] private GameObject inStorageLabel = null;
		[SerializeField] private TextMeshProUGUI itemAmount = null;
		[SerializeField] private GameObject itemBadge = null;
		[SerializeField] private TextMeshProUGUI itemDescription = null;
		[SerializeField] private Image itemIcon = null;
		[SerializeField] private TextMeshProUGUI itemLabel = null;
		[SerializeField] private GameObject itemLockedIcon = null;
		[SerializeField] private GameObject itemMaxedIcon = null;
		[SerializeField] private TextMeshProUGUI itemProfitAmount = null;
		[SerializeField] private TextMeshProUGUI itemProfitTime = null;
		[SerializeField] private TextMeshProUGUI itemStorageAmountLabel = null;
		[SerializeField] private AudioClipReference lockedSound = null;
		/// <summary>
		/// Name of the parameter in the unlock text that SetUnlockLevelLabel fills.
		/// </summary>
		[SerializeField] private string unlockLevelParamLocTag = "LVL";
		[SerializeField] private AudioClipReference notInteractableSound = null;
		[SerializeField] private GameObject profitIcon = null;
		[SerializeField] private LocalizationParamsManager profitInfoParamLoc = null;
		[SerializeField] private GameObject storageIcon = null;
		[SerializeField] private GameObject timerIcon = null;
		/// <summary>
		/// Receives the chosen clip in SetClickSound.
		/// </summary>
		[SerializeField] private UISound uiSound = null;
		[SerializeField] private LocalizationParamsManager unlockLevelParamLoc;

		[SerializeField] private GameObject unlockOnLabel = null;
		/// <summary>
		/// The four values below are local y coordinates. SetLabelPosition and
		/// SetDescriptionPosition pick either the default or the upper value and keep x and z.
		/// </summary>
		[SerializeField] private float defaultLabelPosition = default;
		[SerializeField] private float upperLabelPosition = default;
		[SerializeField] private float defaultDescriptionPosition = default;
		[SerializeField] private float upperDescriptionPosition = default;
		/// <summary>
		/// SetButtonSprite swaps this image's sprite between the default and blue references.
		/// </summary>
		[SerializeField] private Image buttonImage = null;
		[SerializeField] private SpriteReference defaultButtonSprite = null;
		[SerializeField] private SpriteReference blueButtonSprite = null;

		#endregion
		#region Public Interface

		/// <summary>
		/// Each toggle from here on activates or hides one child GameObject; ClearPanel calls them
		/// all with false.
		/// </summary>
		public void SetItemLockedIconActive (bool setActive)
		{
			itemLockedIcon.SetActive (setActive);
		}

		public void SetItemMaxedIconActive (bool setActive)
		{
			itemMaxedIcon.SetActive (setActive);
		}

		public void SetStorageIconActive (bool setActive)
		{
			storageIcon.SetActive (setActive);
		}

		public void SetProfitIconActive (bool setActive)
		{
			profitIcon.SetActive (setActive);
		}

		public void SetBonusProfitLabelActive (bool setActive)
		{
			bonusProfitLabel.SetActive (setActive);
		}

		public void SetCommonSeparatorActive (bool setActive)
		{
			commonSeparator.SetActive (setActive);
		}

		public void SetTimerIconActive (bool setActive)
		{
			timerIcon.SetActive (setActive);
		}

		public void SetItemBadgeActive (bool setActive)
		{
			itemBadge.SetActive (setActive);
		}

		public void SetUnlockOnLabelActive (bool setActive)
		{
			unlockOnLabel.SetActive (setActive);
		}

		public void SetInStorageLabelActive (bool setActive)
		{
			inStorageLabel.SetActive (setActive);
		}

		public void SetBuyButtonGFXActive (bool setActive)
		{
			buyButtonGFX.SetActive (setActive);
		}

		/// <summary>
		/// Text and currency sprite are optional and default to null; the locked and maxed
		/// strategies pass null for both.
		/// </summary>
		public void SetBuyButton (UnityEngine.Events.UnityAction onClickAction, string buttonText = null, Sprite currencyImage = null)
		{
			buyButton.SetButton (onClickAction, buttonText, currencyImage, null, true);
		}

		public void SetItemLabelActive (bool setActive)
		{
			itemLabel.gameObject.SetActive (setActive);
		}

		public void SetUnlockLevelActive (bool setActive)
		{
			unlockLevelParamLoc.gameObject.SetActive (setActive);
		}

		public void SetProfitTimeActive (bool setActive)
		{
			itemProfitTime.gameObject.SetActive (setActive);
		}

		public void SetProfitInfoActive (bool setActive)
		{
			profitInfoParamLoc.gameObject.SetActive (setActive);
		}

		/// <summary>
		/// Text setters only write content and visibility is a separate call, so a value written
		/// while its element is hidden appears once it is shown.
		/// </summary>
		public void SetItemLabel (string itemLabelText)
		{
			itemLabel.text = itemLabelText;
		}

		public void SetItemAmountActive (bool setActive)
		{
			itemAmount.gameObject.SetActive (setActive);
		}

		public void SetItemAmount (string itemAmountText)
		{
			itemAmount.text = itemAmountText;
		}

		public void SetItemDescriptionActive (bool setActive)
		{
			itemDescription.gameObject.SetActive (setActive);
		}

		public void SetItemDescription (string itemDescriptionText)
		{
			itemDescription.text = itemDescriptionText;
		}

		public void SetItemProfitTime (int profitTime)
		{
			// Under 60 the value shows as whole seconds, so 45 gives "45s". From 60 up it is
			// divided by 60.0 and formatted with "#.#", so 90 gives "1.5m", 120 gives "2m" and 61
			// gives "1m". The decimal separator follows the current culture.
			itemProfitTime.text = profitTime < 60 ? string.Format("{0}s", profitTime) : string.Format("{0}m", (profitTime / 60.0).ToString("#.#"));
		}

		public void SetItemProfitAmountActive (bool setActive)
		{
			itemProfitAmount.gameObject.SetActive (setActive);
		}

		public void SetItemProfitAmountLabel (int profitAmount)
		{
			// A trailing slash is appended, so 25 gives "25/".
			itemProfitAmount.text = string.Format ("{0}/", profitAmount);
		}

		public void SetItemStorageAmountActive (bool setActive)
		{
			itemStorageAmountLabel.gameObject.SetActive (setActive);
		}

		public void SetItemStorageAmount (int itemStorageAmount)
		{
			// Shows the plain count, so 3 gives "3"; the decoration strategy makes it visible only
			// when the count is above 0.
			itemStorageAmountLabel.text = itemStorageAmount.ToString ();
		}

		public void SetUnlockLevelLabel (int unlockLevel)
		{
			// The level is written as text into the parameter named by unlockLevelParamLocTag.
			unlockLevelParamLoc.SetParameterValue (unlockLevelParamLocTag, unlockLevel.ToString (), true);
		}

		public void SetItemIconActive (bool setActive)
		{
			itemIcon.gameObject.SetActive (setActive);
		}

		public void SetItemIcon (Sprite itemIconSprite)
		{
			itemIcon.sprite = itemIconSprite;
		}

		public void SetProfitInfo (float chance)
		{
			// Uses float.ToString with the current culture, so 1 gives "1" and 0.5 gives "0.5"
			// where the separator is a dot.
			profitInfoParamLoc.SetParameterValue (profitParamLocTag, chance.ToString (), true);
		}

		/// <summary>
		/// Grayscale drops both backgrounds to 0.7 alpha, recolours the label and puts the
		/// grayscale material on both backgrounds and the icon. false restores full alpha, the
		/// default colour and the default material. Description, amount and the other texts are
		/// left unchanged.
		/// </summary>
		public void SetPopupGrayscale (bool isGrayscale)
		{
			cardBg.color = new Color (1, 1, 1, isGrayscale ? 0.7f : 1);
			specialCardBg.color = new Color (1, 1, 1, isGrayscale ? 0.7f : 1);

			itemLabel.color = isGrayscale ? grayscaleFontColor.Value : defaultFontColor.Value;

			cardBg.material = isGrayscale ? grayscaleGfxMaterial : defaultGfxMaterial;
			specialCardBg.material = isGrayscale ? grayscaleGfxMaterial : defaultGfxMaterial;
			itemIcon.material = isGrayscale ? grayscaleGfxMaterial : defaultGfxMaterial;
		}

		public void SetClickSound (SoundType soundType)
		{
			// Each card press plays the clip set here; any value outside the three cases falls
			// back to uiSound's default clip.
			switch (soundType)
			{
				case SoundType.confirm:
					uiSound.SetAudioClip (confirmSound.Value);
					break;
				case SoundType.locked:
					uiSound.SetAudioClip (lockedSound.Value);
					break;
				case SoundType.notInteractable:
					uiSound.SetAudioClip (notInteractableSound.Value);
					break;
				default:
					uiSound.SetDefaultClip ();
					break;
			}
		}

		public void SetLabelPosition (bool isUpper)
		{
			// Only y changes: isUpper true moves the label to upperLabelPosition, and x and z stay
			// where they were.
			itemLabel.transform.localPosition = new UnityEngine.Vector3(itemLabel.transform.localPosition.x, isUpper ? upperLabelPosition : defaultLabelPosition, itemLabel.transform.localPosition.z);
		}

		public void SetDescriptionPosition (bool isUpper)
		{
			itemDescription.transform.localPosition = new UnityEngine.Vector3(itemDescription.transform.localPosition.x, isUpper ? upperDescriptionPosition : defaultDescriptionPosition, itemDescription.transform.localPosition.z);
		}

		public void SetButtonSprite (bool isBlue)
		{
			buttonImage.sprite = isBlue ? blueButtonSprite.Value : defaultButtonSprite.Value;
		}

		public void SetCardBg (ShopItemData.ShopItemBgType bgType)
		{
			// Both backgrounds are hidden first, so at most one ends up visible and an undefined
			// enum value leaves both hidden. special and iap share specialCardBg and differ only
			// in sprite.
			cardBg.gameObject.SetActive (false);
			specialCardBg.gameObject.SetActive (false);
			switch (bgType)
			{
				case ShopItemData.ShopItemBgType.basic:
					cardBg.gameObject.SetActive (true);
					break;
				case ShopItemData.ShopItemBgType.special:
					specialCardBg.gameObject.SetActive (true);
					specialCardBg.sprite = specialBgSprite;
					break;
				case ShopItemData.ShopItemBgType.iap:
					specialCardBg.gameObject.SetActive (true);
					specialCardBg.sprite = IAPBgSprite;
					break;
				default:
					break;
			}
		}
		#endregion
    }
}
