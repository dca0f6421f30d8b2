/*
 * Exposes the create-offer screen's widgets to a view strategy. The button and toggle callbacks,
 * storage amount bar, storage icon and capacity label are set here. The offer panel, item scroll,
 * both currency panels and the slot spawner are handed out through getters so that callers can
 * fill them directly.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MireTra;

namespace MyBeautyFactory
{
	public class CreateOfferScreenUI : MonoBehaviour
	{
		[SerializeField] private AdjustOfferPanelUI adjustOfferPanel;
		[SerializeField] private ToggleUI storage0Button;
		[SerializeField] private ToggleUI storage1Button;
		[SerializeField] private ButtonUI putOnSaleButton;
		[SerializeField] private ButtonUI backButton;

		[SerializeField] private ToggleGroup storageButtonsGroup;
		[SerializeField] private StorageItemsScrollPanelManager storageItemsScroll;
		[SerializeField] private ProgressBarUI amountBar;
		[SerializeField] private CurrencyPanelUI softCurrencyPanel;
		[SerializeField] private CurrencyPanelUI hardCurrencyPanel;
		[SerializeField] private EmptySlotsSpawner slotsSpawner;
		[SerializeField] private Image storageIcon;
		[SerializeField] private RefreshScroll refreshScroll;

		[SerializeField] [TermsPopup] private string plantStorageTerm;
		[SerializeField] [TermsPopup] private string productStorageTerm;
		[SerializeField] private LocalizationParamsManager capacityLabel;
		[SerializeField] private string capacityLabelParameter = string.Empty;

		public void SetBackButton(UnityAction onBackButton)
		{
			backButton.SetButton(onBackButton);
		}

		public void SetPutOnSaleButton(UnityAction onPutOnSaleButton)
		{
			putOnSaleButton.SetButton(onPutOnSaleButton);
		}

		/// <summary>
		/// Both storage toggles are given the same storageButtonsGroup, which ties them into one
		/// ToggleGroup.
		/// </summary>
		public void SetStorage0Toggle(UnityAction<bool> onStorage0Toggle, bool isOn)
		{
			storage0Button.SetToggle(onStorage0Toggle, isOn, storageButtonsGroup);
		}

		public void SetStorage1Toggle(UnityAction<bool> onStorage1Toggle, bool isOn)
		{
			storage1Button.SetToggle(onStorage1Toggle, isOn, storageButtonsGroup);
		}

		/// <summary>
		/// onInit is forwarded to ProgressBarUI, and the view strategy passes true when it first
		/// sets up the screen.
		/// </summary>
		public void SetAmountBar(int currentAmount, int maxAmount, bool onInit = false)
		{
			amountBar.SetBar(currentAmount, maxAmount, ProgressBarUI.progressBarType.amount, 0, onInit);
		}

		public AdjustOfferPanelUI GetAdjustOfferPanel()
		{
			return adjustOfferPanel;
		}

		public StorageItemsScrollPanelManager GetStorageItemsScroll()
		{
			return storageItemsScroll;
		}

		public CurrencyPanelUI GetSoftCurrencyPanel()
		{
			return softCurrencyPanel;
		}

		public CurrencyPanelUI GetHardCurrencyPanel()
		{
			return hardCurrencyPanel;
		}

		public EmptySlotsSpawner GetSlotsSpawner()
		{
			return slotsSpawner;
		}

		public void SetStorageIcon(Sprite storageIconSprite)
		{
			storageIcon.sprite = storageIconSprite;
		}

		/// <summary>
		/// Delegates to RefreshScroll; no method here calls it on its own.
		/// </summary>
		public void RefreshScrollPosition()
		{
			refreshScroll.RefreshScrollPosition();
		}

		/// <summary>
		/// Chooses the plant or the product term, translates it with ScriptLocalization.Get and
		/// writes the result into the capacityLabel parameter named by capacityLabelParameter.
		/// </summary>
		public void SetCapacityLabel(bool isPlantStorage)
		{
			capacityLabel.SetParameterValue(capacityLabelParameter, ScriptLocalization.Get(isPlantStorage ? plantStorageTerm : productStorageTerm), true);
		}

		/// <summary>
		/// The amount bar and the capacity label are shown or hidden through their GameObjects,
		/// apart from their contents.
		/// </summary>
		public void SetAmountBarActive(bool active)
		{
			amountBar.gameObject.SetActive(active);
		}

		public void SetCapacityLabelActive(bool active)
		{
			capacityLabel.gameObject.SetActive(active);
		}
	}
}
