/*
 * Runs the purchase shop popup. Initialize spawns a diamond module, a coin module or both, in the
 * order of the shop data's sections, and initializes each one. It must run before Open,
 * ReInitializeModules or the refresh methods, because these all walk activeModules. Open reports
 * analytics, blocks camera input, selects a tab and refreshes every module's cards. The tab
 * handlers switch which module is shown and set the shared title, currency icon and balance, with
 * isCoinsShop deciding which balance is shown. Exit, reached from the button or from OnDisable,
 * lifts the input block, runs the stored exit callback and tells UIManager the panel closed.
 */
using I2.Loc;
using MyBeautyFactory;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MireTra;

namespace MyBeautyFactory
{
	public class IAPShopUI : MonoBehaviour
	{
		/// <summary>
		/// Holds the modules created by Initialize, in section order; it is null until then.
		/// </summary>
		private List<IAPShopLayoutModule> activeModules;
		/// <summary>
		/// Holds the spawned coin module. It stays null when the prefab is unassigned or coins are
		/// not among the sections, and then the coin tab handler does nothing.
		/// </summary>
		private GameObject CoinLayoutModule;
		[SerializeField]
		private GameObject CoinLayoutModulePrefab;
		[SerializeField]
		[TermsPopup]
		private string CoinShopTitleKey;
		private GameObject DiamondLayoutModule;
		[SerializeField]
		private GameObject DiamondLayoutModulePrefab;
		[SerializeField]
		[TermsPopup]
		private string DiamondShopTitleKey;
		public bool isTestBuild = false;
		[SerializeField]
		private RectTransform Layout;
		private SimpleUI.OnEvent onExit;
		[SerializeField]
		private TogglableButtonsHorizontalPanelUI tabsPanel;
		private RectTransform thisRect;

		[SerializeField]
		private Image currencyIcon;
		[SerializeField]
		private TextMeshProUGUI currencyAmount;

		[SerializeField]
		private Localize title;
		[SerializeField]
		private Localize titleShadow0;
		[SerializeField]
		private Localize titleShadow1;

		/// <summary>
		/// Set by whichever tab was last switched on; it picks the coin or the diamond balance for
		/// the counter.
		/// </summary>
		private bool isCoinsShop;

		private void OnToggleDiamonds(bool isOn, bool refreshCounter = true)
		{
			// Without a diamond module the tab changes nothing, not even the title or the icon.
			if (DiamondLayoutModule == null)
				return;
			if (isOn)
			{
				isCoinsShop = false;
				SetTitle(DiamondShopTitleKey);
				if (refreshCounter) RefreshCurrencyAmount();
				SetCurrencyIcon(ResourcesHolder.Get().diamondSprite);
			}
			// Switching off only hides the module; the title, icon and counter are left for the
			// other tab to set.
			DiamondLayoutModule.SetActive(isOn);
		}

		private void OnToggleCoins(bool isOn, bool refreshCounter = true)
		{
			if (CoinLayoutModule == null)
				return;
			if (isOn)
			{
				isCoinsShop = true;
				SetTitle(CoinShopTitleKey);
				if (refreshCounter) RefreshCurrencyAmount();
				SetCurrencyIcon(ResourcesHolder.Get().coinSprite);
			}
			CoinLayoutModule.SetActive(isOn);
		}

		private void SetTitle(string titleText)
		{
			title.SetTerm(titleText);
			titleShadow0.SetTerm(titleText);
			titleShadow1.SetTerm(titleText);
		}

		private void SetUpTabsPanel(IAPShopSection section, bool refreshCounter = true)
		{
			// Default opens the diamond tab. Any other section, such as bundles, switches neither
			// module and leaves both tab buttons off.
			bool isDiamondShop = section == IAPShopSection.sectionDiamonds || section == IAPShopSection.Default;
			bool isCoinShop = !isDiamondShop && section == IAPShopSection.sectionCoins;

			if (isDiamondShop)
			{
				OnToggleDiamonds(true, refreshCounter);
				// The hidden tab's handler, called with false, only deactivates its module, so
				// refreshCounter matters only for the shown tab.
				OnToggleCoins(false);
			}
			else if (isCoinShop)
			{
				OnToggleDiamonds(false);
				OnToggleCoins(true, refreshCounter);
			}

			// Tab 0 is diamonds and tab 1 is coins; the tab callbacks always refresh the counter.
			TogglableButtonData[] panelData = new TogglableButtonData[2];
			panelData[0] = new TogglableButtonData
			{
				icon = ResourcesHolder.Get().diamondSprite,
				isOn = isDiamondShop,
				onToggle = delegate (bool value)
				{
					OnToggleDiamonds(value);
				}
			};
			panelData[1] = new TogglableButtonData
			{
				icon = ResourcesHolder.Get().coinSprite,
				isOn = isCoinShop,
				onToggle = delegate (bool value)
				{
					OnToggleCoins(value);
				}
			};

			tabsPanel.SetButtonsPanel(panelData);
		}

		public void Initialize(IAPShopData shopData, Action onUIInitialization)
		{
			thisRect = GetComponent<RectTransform>();

			activeModules = new List<IAPShopLayoutModule>();
			for (int i = 0; i < shopData.Orderedsection.Length; i++)
			{
				GameObject module = null;
				// Each diamond or coin entry instantiates its prefab under Layout, while bundle
				// and unknown entries create nothing. A section listed twice spawns a second
				// module, and the field keeps only the newest one.
				switch (shopData.Orderedsection[i])
				{
					case IAPShopSection.sectionDiamonds:
						{
							if (DiamondLayoutModulePrefab != null)
							{
								module = Instantiate(DiamondLayoutModulePrefab, Layout);
								DiamondLayoutModule = module.gameObject;
							}
						}
						break;
					case IAPShopSection.sectionCoins:
						{
							if (CoinLayoutModulePrefab != null)
							{
								module = Instantiate(CoinLayoutModulePrefab, Layout);
								CoinLayoutModule = module.gameObject;
							}
						}
						break;
					case IAPShopSection.sectionBundles: { break; }
					default:
						{
							break;
						}
				}
				if (module == null) continue;
				// Moving each new module to the end keeps the children of Layout in the order of
				// Orderedsection.
				module.GetComponent<RectTransform>().SetAsLastSibling();
				IAPShopLayoutModule moduleComponent = module.GetComponent<IAPShopLayoutModule>();
				activeModules.Add(moduleComponent);
			}
			// Modules are initialized only after all of them are spawned, and the callback runs
			// after that.
			for (int i = 0; i < activeModules.Count; i++)
			{
				activeModules[i].InitializeModule(shopData);
			}
			onUIInitialization();
		}

		public void ReInitializeModules()
		{
			for (int i = 0; i < activeModules.Count; i++)
			{
				// Rebuilds every module from the controller's current shop data, not from the data
				// passed to Initialize.
				activeModules[i].RefreshLayout(ReferenceHolder.Get().IAPShopController.IAPShopData);
			}
		}

		private void SetCurrencyIcon(Sprite icon)
		{
			currencyIcon.sprite = icon;
		}

		private void SetCurrencyAmountText(int amount)
		{
			currencyAmount.text = amount.ToString();
		}

		public void RefreshCurrencyAmount()
		{
			// isCoinsShop starts false, so before any tab is chosen the diamond balance is shown.
			SetCurrencyAmountText(isCoinsShop ? GameState.Get().CoinAmount : GameState.Get().DiamondAmount);
		}

		public void Open()
		{
			Open(IAPShopSection.Default, null);
		}

		public void Open(IAPShopSection section, SimpleUI.OnEvent onExit = null, bool refreshCounter = true)
		{
			// The funnel that led here is reported before the open sets it to VGP.
			ReportDeltaMissingResources();
			ReportDeltaOnOpen();

			this.onExit = onExit;
			// Camera input stays blocked while the popup is open, and Exit lifts the block.
			ReferenceHolder.Get().engine.MainCamera.BlockUserInput = true;
			SetUpTabsPanel(section, refreshCounter);
			RefreshData();
			NotificationCenter.Instance.IAPShopOpened.Invoke(new BaseNotificationEventArgs(null));
		}

		/// <summary>
		/// Disabling the panel by any path runs the same exit steps, so input is unblocked even
		/// without the button.
		/// </summary>
		private void OnDisable()
		{
			Exit();
		}

		public void ButtonExit()
		{
			Exit();
		}

		public void Exit()
		{
			// The camera is touched only when ReferenceHolder.Get(true) returns an instance.
			if (ReferenceHolder.Get(true) != null)
				ReferenceHolder.Get().engine.MainCamera.BlockUserInput = false;
			// The callback stays stored after it runs, so a later Exit calls it again unless Open
			// replaces it.
			if (this.onExit != null)
				this.onExit();
			UIManager.onClosePanel(UiPanel.IAPShopPopup);
		}

		public void RefreshLayouts()
		{
			for (int i = 0; i < activeModules.Count; i++)
			{
				activeModules[i].RefreshLayouts();
			}
		}

		private void RefreshData()
		{
			for (int i = 0; i < activeModules.Count; i++)
			{
				activeModules[i].RefreshData();
			}
		}

		private void ReportDeltaOnOpen()
		{
			// Counts the open and reports step 0 of the VGP funnel.
			AnalyticsController.IapPopUpCounter++;
			AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPVGP.ToString(), 0, FunnelStepIAPVGP.VGPOpen.ToString(), null);
			AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.VGP;

			// The decision point is sent only when the tutorial condition is fulfilled.
			if (TutorialConditions_MBF.IsFulfilled(new PingShopOpenedDecisionPointTutorialCondition()))
			{
				AnalyticsController.instance.ReportDecisionPoint(DecisionPoint.iap_shop_open, 0.5f);
			}
		}

		private void ReportDeltaMissingResources()
		{
			// The missing-resources funnel reports step 1 and the missing-diamonds funnel step 0;
			// any other current funnel reports nothing.
			switch (AnalyticsController.currentIAPFunnel)
			{
				case CurrentIAPFunnel.MissingResources:
					AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPMissingResources.ToString(), 1, FunnelStepIAPMissingResources.OpenIAPPopUp.ToString(), null);
					break;

				case CurrentIAPFunnel.MissingDiamonds:
					AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPMissingDiamonds.ToString(), 0, FunnelStepIAPMissingDiamonds.OpenIAPPopUp.ToString(), null);
					break;
			}
		}
	}
}
