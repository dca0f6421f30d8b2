/*
 * Holds serialized references to the HUD's buttons, currency panels, XP bar, staff scroll and
 * labels. Its thin setters and getters forward to those components for HUDPanelInitialize and the
 * view strategies. Beyond forwarding, it places the settings button and its base and hidden
 * anchors, and updates the level label once after an XP fill animation. While enabled, it tracks
 * through UIManager's show event whether ServicePopup was the last panel shown, which gates
 * showing or hiding objectsToHideOnServiceHover at end of frame.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
	public class HUDPanelUI : MonoBehaviour
	{
		[SerializeField]
		private RectTransform settingsButtonBasePosition;

		[SerializeField]
		private RectTransform settingsButtonHiddenPosition;

		[SerializeField]
		private ButtonUI levelButton;

		[SerializeField]
		private ButtonUI shopButton;

		[SerializeField]
		private ButtonUI homeButton;

		[SerializeField]
		private ButtonUI friendsButton;

		[SerializeField]
		private ButtonUI settingsButton;

		[SerializeField]
		private ButtonUI infoButton;

		[SerializeField]
		private ButtonUI promoBadgeButton;

		[SerializeField]
		public ButtonUI timed_offerButton;

		[SerializeField]
		private ButtonUI backlogButton;

		[SerializeField]
		private ButtonUI conciergeAccessButton;

		[SerializeField]
		private ProgressBarUI levelProgressIndicator;

		[SerializeField]
		private StaffPrtraitsScrollInitializer staffScroll;

		[SerializeField]
		private CurrencyPanelUI softCurrencyPanel;

		[SerializeField]
		private CurrencyPanelUI hardCurrencyPanel;

		[SerializeField]
		private VisitingPanelUI visitedPlayerPanel;

		[SerializeField]
		private TextMeshProUGUI levelLabel;

		[SerializeField]
		private TextMeshProUGUI timedOfferTime;

		/// <summary>
		/// x and y become the anchored position; SetSettingsButton reuses z as the x of the hidden
		/// anchor.
		/// </summary>
		[SerializeField]
		private Vector3 commonSettingsButtonPosition = new Vector3(-90f, -180f, 150f);

		[SerializeField]
		private Vector3 displacedSettingsButtonPosition = new Vector3(-90f, -80f, 150f);

		[SerializeField]
		private ShowHideHUDObject[] hudObjects;

		[SerializeField]
		public GameObject devWindow;

		[SerializeField]
		private ShowHideHUDObject[] objectsToHideOnServiceHover;

		/// <summary>
		/// Seconds passed to ShowObject when hidden objects return; hiding is immediate.
		/// </summary>
		[SerializeField]
		private float showStaffDelay = 2f;
		/// <summary>
		/// True only while the last panel shown through UIManager was ServicePopup.
		/// </summary>
		private bool canHandleStaffScrollPositin;

		public void SetConciergeAccessButtonActive(bool setActive)
		{
			conciergeAccessButton.SetButtonActive(setActive);
		}

		public void SetLevelButtonActive(bool setActive)
		{
			levelButton.SetButtonActive(setActive);
		}

		public void SetShopButtonActive(bool setActive)
		{
			shopButton.SetButtonActive(setActive);
		}

		public void SetHomeButtonActive(bool setActive)
		{
			homeButton.SetButtonActive(setActive);
		}

		public void SetFriendsButtonActive(bool setActive)
		{
			friendsButton.SetButtonActive(setActive);
		}

		public void SetBacklogButtonActive(bool setActive)
		{
			backlogButton.SetButtonActive(setActive);
		}

		public void SetStaffScroll()
		{
			staffScroll.Init();
		}

		public void ResetStaffScroll()
		{
			staffScroll.Reset();
		}

		public void SetInfosButtonActive(bool setActive)
		{
			infoButton.SetButtonActive(setActive);
		}

		public void SetSettingsButtonActive(bool setActive)
		{
			settingsButton.SetButtonActive(setActive);
		}

		public void SetPromoBadgeButtonActive(bool setActive)
		{
			promoBadgeButton.SetButtonActive(setActive);
		}

		public void SetSoftCurrencyPanelActive(bool setActive)
		{
			softCurrencyPanel.SetCurrencyPanelActive(setActive);
		}

		public void SetHardCurrencyPanelActive(bool setActive)
		{
			hardCurrencyPanel.SetCurrencyPanelActive(setActive);
		}

		public void SetVisitedPlayerPanelActive(bool setActive)
		{
			visitedPlayerPanel.SetVisitingPanelActive(setActive);
		}

		public void SetTimedOfferButton(bool setActive)
		{
			timed_offerButton.SetButtonActive(setActive);
		}

		public void UpdateTimedOfferTime(long timeValue)
		{
			timedOfferTime.text = UIController.GetFormattedShortTime(timeValue);
		}

		public void SetLevelButton(UnityAction onClick)
		{
			levelButton.SetButton(onClick);
		}

		public void SetShopButton(UnityAction onClick)
		{
			shopButton.SetButton(onClick);
		}

		public void SetHomeButton(UnityAction onClick)
		{
			homeButton.SetButton(onClick);
		}

		public void SetFriendsButton(UnityAction onClick)
		{
			friendsButton.SetButton(onClick);
		}

		public void SetInfoButton(UnityAction onClick)
		{
			infoButton.SetButton(onClick);
		}

		public void SetBacklogButton(UnityAction onClick)
		{
			backlogButton.SetButton(onClick);
		}

		public void SetTimedOfferButtonAction(UnityAction action)
		{
			timed_offerButton.SetOnClickAction(action);
		}

		/// <summary>
		/// Unlike SetTimedOfferButtonAction, this also sets the button sprite, passing null for
		/// SetButton's two middle arguments.
		/// </summary>
		public void SetTimedOfferButton(UnityAction action, Sprite buttonImage)
		{
			timed_offerButton.SetButton(action, null, null, buttonImage);
		}

		public void SetSettingsButton(UnityAction onClick, bool isDisplaced)
		{
			// true selects commonSettingsButtonPosition, false the displaced one; with the default
			// values, true puts the button and base anchor at (-90, -180) and the hidden anchor at
			// (150, -180), z being dropped when a Vector3 is assigned to anchoredPosition.
			Vector3 buttonPosition = isDisplaced ? commonSettingsButtonPosition : displacedSettingsButtonPosition;

			settingsButton.gameObject.GetComponent<RectTransform>().anchoredPosition = buttonPosition;
			settingsButtonBasePosition.anchoredPosition = buttonPosition;
			settingsButtonHiddenPosition.anchoredPosition = new Vector2(buttonPosition.z, buttonPosition.y);

			settingsButton.SetButton(onClick);
		}

		public void SetPromoBadgeButton(UnityAction onClick)
		{
			promoBadgeButton.SetButton(onClick);
		}

		public void SetLevelProgressIndicator(int currentValue, int requiredValue, int currentLevel)
		{
			levelProgressIndicator.SetBar(currentValue, requiredValue, ProgressBarUI.progressBarType.xp);
			// FillAnimationCompleted is static on ProgressBarUI; UpdateLevel removes itself when
			// it runs, so each subscription made here handles one completion.
			ProgressBarUI.FillAnimationCompleted += UpdateLevel;
		}

		private void UpdateLevel(int value)
		{
			// The label takes the level from GameState rather than from the event's value.
			levelLabel.text = GameState.Get().actualLevel.ToString();
			ProgressBarUI.FillAnimationCompleted -= UpdateLevel;
		}

		public void SetSoftCurrencyPanel(UnityAction onClick)
		{
			softCurrencyPanel.SetPanelButton(onClick);
		}

		public void SetHardCurrencyPanel(UnityAction onClick)
		{
			hardCurrencyPanel.SetPanelButton(onClick);
		}

		public void SetVisitedPlayerPanel(VisitingPanelData panelData)
		{
			visitedPlayerPanel.SetVisitingPanel(panelData);
		}
		public void SetSoftCurrencyBadge(bool state)
		{
			softCurrencyPanel.SetOfferBadge(state);
		}

		public void SetHardCurrencyBadge(bool state)
		{
			hardCurrencyPanel.SetOfferBadge(state);
		}

		public ButtonUI GetConciergeAccessButton()
		{
			return conciergeAccessButton;
		}

		public ButtonUI GetFriendsButton()
		{
			return friendsButton;
		}

		public ButtonUI GetShopButton()
		{
			return shopButton;
		}

		public ButtonUI GetHomeButton()
		{
			return homeButton;
		}

		public ButtonUI GetInfoButton()
		{
			return infoButton;
		}

		public ButtonUI GetBacklogButon() {
			return backlogButton;
		}

		public CurrencyPanelUI GetSoftCurrencyPanel()
		{
			return softCurrencyPanel;
		}

		public CurrencyPanelUI GetHardCurrencyPanel()
		{
			return hardCurrencyPanel;
		}

		public VisitingPanelUI GetVisitedPlayerPanel()
		{
			return visitedPlayerPanel;
		}

		public StaffPrtraitsScrollInitializer GetStaffScroll()
		{
			return staffScroll;
		}

		void OnEnable()
		{
			// Subscribing only while enabled keeps a disabled HUD from tracking shown panels;
			// OnDisable removes the handler.
			UIManager.onShowPanel += OnShowPanel;
		}

		void OnDisable()
		{
			UIManager.onShowPanel -= OnShowPanel;
		}

		void OnShowPanel(UiPanel panel)
		{
			// Any other panel clears the flag, so it reflects only the most recent show.
			if(panel == UiPanel.ServicePopup)
				canHandleStaffScrollPositin = true;
			else
				canHandleStaffScrollPositin = false;
		}

		void SetObjectsToHideOnServiceHoverVisible(bool setVisible)
		{
			// With no array assigned there is nothing to show or hide.
			if(objectsToHideOnServiceHover == null)
				return;

			for(int i = 0; i < objectsToHideOnServiceHover.Length; i++)
			{
				if(setVisible)
					objectsToHideOnServiceHover[i].ShowObject(showStaffDelay);
				else
					objectsToHideOnServiceHover[i].HideObject();
			}
		}

		IEnumerator SetStaffScrollVisibleOnEndOfFrame(bool setVisible)
		{
			// The flag is read once, before waiting; if false the coroutine ends without acting,
			// otherwise objects are shown or hidden after the frame finishes.
			if(canHandleStaffScrollPositin)
			{
				yield return new WaitForEndOfFrame();
				SetObjectsToHideOnServiceHoverVisible(setVisible);
			}
		}
	}
}
