/*
 * Drives the main HUD in two modes: the player's own home and a visit to another player.
 * InitializeHome binds each button to a handler here, sets visibility from tutorial state and
 * level, refreshes currency and XP, and subscribes to gift-ad success. It also starts a MEC
 * coroutine that updates the currency offer badges each second. InitializeVisiting undoes the
 * subscription and coroutine, hides home-only controls and opens the host bar. GameState's
 * AdCoinOfferCheck and AdDiamondOfferCheck flags are shared by InitializeHome, the coroutine and
 * the ad callback.
 */
using Hospital;
using Hospital.Story;
using MovementEffects;
using MireTra;
using MyBeautyFactory;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class HUDPanelInitialize {
		/// <summary>
		/// Handle of the offer-badge coroutine; it stays set even after the coroutine ends by
		/// itself, and only StopOfferBadgeCheckerCoroutine clears it.
		/// </summary>
		private IEnumerator<float> offerChecker;
		/// <summary>
		/// Resolved once, when this object is constructed, and reused by every later call.
		/// </summary>
		private HUDPanelUI HUDPanel = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();

		public void RefreshConciergeButton() {
			HUDPanel.SetConciergeAccessButtonActive(TutorialConditions_MBF.ShowConciergeButton());
		}

		public void InitializeHome(bool show = true, bool updateCounters = true) {
			// Passing true makes HUDPanelUI.SetSettingsButton use commonSettingsButtonPosition;
			// InitializeVisiting passes false.
			HUDPanel.SetSettingsButton(() => { ButtonSettings(); }, true);
			HUDPanel.SetSettingsButtonActive(true);

			HUDPanel.SetShopButton(() => { ButtonShop(); });
			// Visible when the tutorial is off or from level 3 on, so a level 2 player in the
			// tutorial sees no shop button.
			HUDPanel.SetShopButtonActive(!TutorialValues_MBF.IsTutorialEnabled() || GameState.Get().actualLevel >= 3);
			HUDPanel.SetConciergeAccessButtonActive(TutorialConditions_MBF.ShowConciergeButton());

			if (updateCounters) {
				HUDPanel.GetSoftCurrencyPanel().SetAmountText(GameState.Get().CoinAmount.ToString());
				HUDPanel.GetHardCurrencyPanel().SetAmountText(GameState.Get().DiamondAmount.ToString());
			}
			// Receives current XP and the XP needed for the current level; the level label changes
			// only after the bar's fill animation completes.
			HUDPanel.SetLevelProgressIndicator(GameState.Get().ExperienceAmount, GameState.Get().GetExpForLevel(GameState.Get().actualLevel), GameState.Get().actualLevel);

			HUDPanel.SetSoftCurrencyPanel(() => { ButtonBuyCoins(); });
			HUDPanel.SetSoftCurrencyPanelActive(true);
			HUDPanel.SetHardCurrencyPanel(() => { ButtonBuyDiamonds(); });
			HUDPanel.SetHardCurrencyPanelActive(true);
			HUDPanel.SetLevelButton(() => { ButtonXPBar(); });
			HUDPanel.SetLevelButtonActive(true);
			HUDPanel.SetPromoBadgeButton(() => { PromoBadgeButton(); });
			HUDPanel.SetPromoBadgeButtonActive(AnalyticsController.instance.starterPack.CheckForStarterPack());
			HUDPanel.SetTimedOfferButtonAction(() => { TimedOfferButtonOnClick(); });
			HUDPanel.SetTimedOfferButton(false);
			HUDPanel.SetInfoButton(() => { ButtonInfo(); });
			HUDPanel.SetInfosButtonActive(false);
			HUDPanel.SetFriendsButton(() => { ButtonFriends(); });
			HUDPanel.SetFriendsButtonActive(GameState.Get().actualLevel > 1);
			HUDPanel.SetBacklogButton(() => { ButtonQuests(); });
			HUDPanel.SetBacklogButtonActive(IsBacklogButtonShow());
			HUDPanel.SetStaffScroll();
			HUDPanel.SetVisitedPlayerPanelActive(false);
			HUDPanel.SetHomeButtonActive(false);

			// A badge the algorithm does not allow has its flag cleared, so it stays off and no
			// longer keeps the polling loop alive; nothing here sets the flags back to true.
			if (!AlgorithmHolder.IsHudAdBadgeCoinOfferVisible()) {
				GameState.Get().AdCoinOfferCheck = false;
			}
			if (!AlgorithmHolder.IsHudAdBadgeDiamondOfferVisible()) {
				GameState.Get().AdDiamondOfferCheck = false;
			}
			// A badge shows only when its flag is set and a matching rewarded ad is available now.
			HUDPanel.SetHardCurrencyBadge(GameState.Get().AdDiamondOfferCheck ? AdsController.instance.IsAdAvailable(AdsController.AdType.rewarded_ad_shop_diamonds) : false);
			HUDPanel.SetSoftCurrencyBadge(GameState.Get().AdCoinOfferCheck ? AdsController.instance.IsAdAvailable(AdsController.AdType.rewarded_ad_shop_coins) : false);
			// Removing before adding keeps a single subscription from this instance however often
			// InitializeHome runs.
			AdsController.onSuccessGiftAdWatch -= AdsController_onSuccessGiftAdWatch;
			AdsController.onSuccessGiftAdWatch += AdsController_onSuccessGiftAdWatch;
			// Stopping first leaves offerChecker null for the check below, so each call runs
			// exactly one fresh checker.
			StopOfferBadgeCheckerCoroutine();

			if (offerChecker == null) {
				offerChecker = Timing.RunCoroutine(RefreshOfferCheck());
			}

			NotificationCenter.Instance.HomeInitilalized.Invoke(new BaseNotificationEventArgs());
		}

		public void InitializeVisiting(string userName, int lvl, string userID) {
			// Keeps ad callbacks and polling from touching the currency badges, whose panels are
			// hidden during the visit.
			AdsController.onSuccessGiftAdWatch -= AdsController_onSuccessGiftAdWatch;
			StopOfferBadgeCheckerCoroutine();

			HUDPanel.SetVisitedPlayerPanelActive(false);
			HUDPanel.SetHomeButton(() => { ButtonReturn(); });
			HUDPanel.SetHomeButtonActive(true);
			HUDPanel.SetSettingsButton(() => { ButtonSettings(); }, false);
			HUDPanel.SetSettingsButtonActive(true);
			HUDPanel.SetSoftCurrencyPanelActive(false);
			HUDPanel.SetHardCurrencyPanelActive(false);
			HUDPanel.SetShopButtonActive(false);
			HUDPanel.SetBacklogButtonActive(false);
			HUDPanel.SetLevelButtonActive(false);
			HUDPanel.SetPromoBadgeButtonActive(false);
			HUDPanel.SetFriendsButtonActive(true);
			HUDPanel.SetInfosButtonActive(false);
			HUDPanel.SetConciergeAccessButtonActive(false);
			HUDPanel.ResetStaffScroll();

			HostBarController hostBar = UIManager.onGetPanelReference(UiPanel.HostBar).GetComponent<HostBarController>();
			hostBar.Open(userName, lvl, userID);
		}

		/// <summary>
		/// Does nothing when no handle is stored; otherwise kills the coroutine and clears the
		/// handle so InitializeHome can start another.
		/// </summary>
		public void StopOfferBadgeCheckerCoroutine() {

			if (offerChecker != null) {
				Timing.KillCoroutine(offerChecker);
				offerChecker = null;
			}
		}

		private PlayerAvatarData GetPlayerAvatarData() {
			return null;
		}

		public void ButtonSettings() {
			// Clicks are ignored while the tutorial keeps this button locked; most handlers below
			// follow the same pattern.
			if (!TutorialConditions_MBF.IsFulfilled(new OnClickMainUIElementEnabledTutorialCondition(HUDPanelButtons.SetttingsButton))) {
				return;
			}

			SettingsPopupInitializer popup = UIManager.onGetPanelReference(UiPanel.SettingsScreen).GetComponent<SettingsPopupInitializer>();
			popup.Initialize(SettingsTab.settings);
			UIManager.onShowPanel(UiPanel.SettingsScreen);
		}

		private void ButtonFriendsAction() {
			UIManager.onShowPanel(UiPanel.SocialScreen);
			SocialInitializer initializer = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<SocialInitializer>();
			initializer.InitializeSocial();
		}

		public void ButtonFriends() {

			if (!TutorialConditions_MBF.IsFulfilled(new OnClickMainUIElementEnabledTutorialCondition(HUDPanelButtons.FriendsButton))) {
				return;
			}

			// If OpenIfPossible returns false the social screen opens at once; otherwise
			// ButtonFriendsAction is only handed to that call as a callback.
			if (!LoginToFacebookPopupInitializer.OpenIfPossible(() => { ButtonFriendsAction(); })) {
				ButtonFriendsAction();
			}
		}
		public void ButtonInfo() {
			// Starts the infographics carousel tutorial and records the click, then sets the
			// button's child animator to idle when one exists.
			TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.InfographicsCarousel, null);
			CacheManager.MarkInfographicsButtonCliked();

			ButtonUI infoButton = HUDPanel.GetInfoButton();
			Animator anim = infoButton.gameObject.GetComponentInChildren<Animator>();

			if (anim != null)
				anim.SetTrigger("idle");

			AnalyticsController.instance.ReportInfographicsCarousel();
		}

		public void ButtonShop() {
			if (!TutorialConditions_MBF.IsFulfilled(new ClickShopButtonTutorialCondition())) {
				return;
			}

			ShopInitializer initializer = UIManager.onGetPanelReference(UiPanel.ShopScreen).GetComponent<ShopInitializer>();
			initializer.InitializeShop();
			UIManager.onShowPanel(UiPanel.ShopScreen);
		}

		public void ButtonReturn() {
			VisitingController.Instance.Restore();
		}

		public void ButtonQuests() {
			if (ReferenceHolder.Get().storyController.HasChapterLoaded()) {
				UIManager.onShowPanel(UiPanel.StoryPopup);
				StoryPopupInitializer initializer = UIManager.onGetPanelReference(UiPanel.StoryPopup).GetComponent<StoryPopupInitializer>();
				initializer.InitializeUI();
			}
		}

		/// <summary>
		/// True only from level 5 on with no opened chapters and no chapters to open, null counting
		/// as empty; level 6 with both lists empty gives true, level 4 always false.
		/// </summary>
		private bool IsBacklogButtonShow() {
			StoryController storyController = ReferenceHolder.Get().storyController;

			if (GameState.Get().actualLevel >= 5 &&
				(storyController.GetAllOpenedChapters() == null || storyController.GetAllOpenedChapters().Count <= 0) &&
				(storyController.GetChaptersToOpen() == null || storyController.GetChaptersToOpen().Count <= 0)) {
				return true;
			}
			return false;
		}
		public void PromoBadgeButton() {
			AnalyticsController.instance.starterPack.ShowVGP();
		}

		public void TimedOfferButtonOnClick() {
			TimeOffersController.Instance.OpenCarousel_TEST();
		}

		public void ButtonStarterPack() {
			AnalyticsController.instance.starterPack.ShowVGP();
		}

		public void ButtonBuyCoins() {

			// Coins need two tutorial checks, this one and HUDCoinsClickTutorialCondition once IAP
			// is ready; without IAP, message 55 is shown instead.
			if (!TutorialConditions_MBF.IsFulfilled(new OnClickMainUIElementEnabledTutorialCondition(HUDPanelButtons.SoftCurrency))) {
				return;
			}

			if (IAPController.instance.IsInitialized()) {

				if (!TutorialConditions_MBF.IsFulfilled(new HUDCoinsClickTutorialCondition()))
					return;

				IAPShopUI popupUI = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
				popupUI.Open(IAPShopSection.sectionCoins, null, true);
				UIManager.onShowPanel(UiPanel.IAPShopPopup);
				AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.PopUp;
				AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPPopUp.ToString(), 0, FunnelStepIAPPopUp.OpenIAPPopUp.ToString(), null);
			}
			else {
				MessageController.instance.ShowMessage(55);
			}
		}

		public void ButtonBuyDiamonds() {

			if (!TutorialConditions_MBF.IsFulfilled(new OnClickMainUIElementEnabledTutorialCondition(HUDPanelButtons.HardCurrency)))
				return;

			// Each diamond click toggles devWindow when one is assigned, whatever the IAP state.
			if (HUDPanel.devWindow != null)
				HUDPanel.devWindow.SetActive(!HUDPanel.devWindow.activeSelf);

			if (IAPController.instance.IsInitialized()) {

				IAPShopUI popupUI = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
				popupUI.Open(IAPShopSection.sectionDiamonds, null, true);
				UIManager.onShowPanel(UiPanel.IAPShopPopup);
				AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.PopUp;
				AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPPopUp.ToString(), 0, FunnelStepIAPPopUp.OpenIAPPopUp.ToString(), null);
			}
			else {
				MessageController.instance.ShowMessage(55);
			}
		}
		public void ButtonXPBar() {

			if (!TutorialConditions_MBF.IsFulfilled(new OnClickMainUIElementEnabledTutorialCondition(HUDPanelButtons.LevelButton)))
				return;

			GameObject popup = UIManager.onGetPanelReference(UiPanel.LevelUpScreen);

			// Only a closed level-up screen is filled with next-level unlocks and shown; while it
			// is active, MainUI is closed instead.
			if (!popup.activeSelf) {

				int nextLevel = GameState.Get().actualLevel + 1;

				// Takes medicines whose minimumLevel equals the next level; the Fake and Enhanced
				// exclusion tests the cure group's type, not each medicine.
				List<MedicineRef> normal = ResourcesHolder.Get().medicines.cures.SelectMany(x => x.medicines.Where(y => y.minimumLevel == nextLevel && x.type != MedicineType.Fake && x.type != MedicineType.Enhanced)).Select(z => z.GetMedicineRef()).ToList();
				List<Rotations> newMachines = ResourcesHolder.Get().GetMachinesForLevel(nextLevel);
				List<Rotations> oldMachines = ResourcesHolder.Get().GetAdditionalMachines(nextLevel);

				// Drops machines also in newMachines; i-- re-checks the element shifted into slot
				// i, so old [A,B,C] with new [B] leaves [A,C].
				for (int i = 0; i < oldMachines.Count; i++) {
					if (newMachines.Contains(oldMachines[i])) {
						oldMachines.RemoveAt(i);
						i--;
					}
				}

				popup.GetComponent<LevelUpScreenInitializer>().OpenNextLevelUp(normal, newMachines, oldMachines);
				UIManager.onShowPanel(UiPanel.LevelUpScreen);
			}
			else {
				UIManager.onClosePanel(UiPanel.MainUI);
			}
		}

		/// <summary>
		/// Loops while either flag is set, forcing a cleared flag's badge off; once both are
		/// cleared the coroutine ends.
		/// </summary>
		private IEnumerator<float> RefreshOfferCheck() {

			while (GameState.Get().AdDiamondOfferCheck || GameState.Get().AdCoinOfferCheck) {
				if (HUDPanel != null) {
					HUDPanel.SetHardCurrencyBadge(GameState.Get().AdDiamondOfferCheck ? AdsController.instance.IsAdAvailable(AdsController.AdType.rewarded_ad_shop_diamonds) : false);
					HUDPanel.SetSoftCurrencyBadge(GameState.Get().AdCoinOfferCheck ? AdsController.instance.IsAdAvailable(AdsController.AdType.rewarded_ad_shop_coins) : false);
				}
				yield return Timing.WaitForSeconds(1f);
			}
		}

		/// <summary>
		/// A successful shop coin or diamond ad clears that flag and hides its badge, letting
		/// polling end; other ad types change nothing.
		/// </summary>
		private void AdsController_onSuccessGiftAdWatch(AdsController.AdType adType) {

			if (adType == AdsController.AdType.rewarded_ad_shop_coins) {
				GameState.Get().AdCoinOfferCheck = false;
				if (HUDPanel != null) {
					HUDPanel.SetSoftCurrencyBadge(false);
				}
			}
			else if (adType == AdsController.AdType.rewarded_ad_shop_diamonds) {
				GameState.Get().AdDiamondOfferCheck = false;
				if (HUDPanel != null) {
					HUDPanel.SetHardCurrencyBadge(false);
				}
			}
		}
	}
}
