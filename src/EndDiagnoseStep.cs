/*
 * Drives a tutorial step that waits for a diagnosis to end and then advances, while steering the
 * player to the speed-up button in the service popup. SubscribeToCompleteNotification hooks the
 * diagnosis-ended notification and three panel events. Showing the ServicePopup starts the
 * delayed-indicator countdown; ShowDelayedIndicator then either points an arrow at the speed-up
 * button or just activates it, depending on the step tag. Closing the popup puts the indicator
 * back on the map object. Tag lists and a dictionary select per-step behaviour, and OnDestroy
 * undoes every subscription, indicator, blink and input block.
 */
using System.Collections.Generic;
using BadgeSystem;
using Hospital;
using UnityEngine;
using MyBeautyFactory;
using Random = UnityEngine.Random;

public class EndDiagnoseStep : DelayedArrowTutorialStep
{
	/// <summary>
	/// ID of the client whose diagnosis ending completes level_6_treatment_premium_info_speedup; if
	/// that client does not exist, the step skips itself.
	/// </summary>
	private const long clientID = 100L;

	private readonly Vector2 arrowPosition = new Vector2(122f, -58.5f);

	/// <summary>
	/// Steps after whose diagnosis end the service popup is closed; only the keys are checked, and
	/// the true values are not read.
	/// </summary>
	private readonly Dictionary<StepTag, bool> afterThisStepsCloseServicePopupWhenClientFinishedTreatment =
		new Dictionary<StepTag, bool>
		{{StepTag.first_client_speed_up, true}, {StepTag.massage_speed_up_2, true},
			{StepTag.tip_treat_guests, true}, {StepTag.hair_salon_speed_up_lvl3, true},
			{StepTag.massage_speed_up_lvl3, true}, {StepTag.level_6_treatment_premium_info_speedup, true}};

	/// <summary>
	/// Steps that get an arrow on the speed-up button after the delay; massage_speed_up_2 is absent
	/// because ShowDelayedIndicator only activates the button for it.
	/// </summary>
	private readonly List<StepTag> showSpeedUpArrow = new List<StepTag>
	{
		StepTag.first_client_speed_up, StepTag.massage_speed_up_1, StepTag.hair_salon_speed_up_lvl3,
		StepTag.massage_speed_up_lvl3
	};

	private readonly List<StepTag> blinkingAndBouncing = new List<StepTag>
	{
		StepTag.massage_speed_up_2, StepTag.tip_treat_guests, StepTag.level_6_treatment_premium_info_speedup
	};

	/// <summary>
	/// False when PostShowStep found the popup already open, true when it opened during the step;
	/// only GetArrowDelay reads it.
	/// </summary>
	private bool fromOpen = true;


	/// <summary>
	/// Each += here has a matching -= in OnDestroy; dropping one would keep this step's handler
	/// firing after the step is destroyed.
	/// </summary>
	protected override void SubscribeToCompleteNotification()
	{
		NotificationCenter.Instance.DiagnoseEneded.Notification += DiagnoseEneded_Notification;
		UIComponent.OnShowed += UIComponent_OnShowed;
		UIComponent.OnClose += UIComponent_OnClose;
		UIComponent.OnShow += UIComponent_OnShow;
	}

	protected override void PostShowStep()
	{
		if (stepInfo.StepTag == StepTag.first_client_speed_up && !FromSave)
		{
		}

		// Without client 100 the premium step cannot complete, so it closes the popup, hides the
		// in-game popup and advances, skipping all setup below.
		if (stepInfo.StepTag == StepTag.level_6_treatment_premium_info_speedup &&
		    !ReferenceHolder.Get().clientController.IsClientWithIDExist(clientID))
		{
			ServiceHoverInitializer servicePopup = UIManager.onGetPanelReference(UiPanel.ServicePopup)
				.GetComponent<ServiceHoverInitializer>();
			if (servicePopup.gameObject.activeSelf)
			{
				servicePopup.Exit();
			}

			TutorialUIController_MBF.Instance.HideInGamePopup();
			set.SetNextStep();
			return;
		}

		// When resumed from a save, the camera is re-aimed at the step's object if found, the
		// point-down indicator returns, and any pending in-game cloud or popup is cleared.
		if (FromSave)
		{
			var rotatableObject =
				HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
			if (rotatableObject != null)
			{
				TutorialUIController_MBF.Instance.TargetCamera(rotatableObject, stepInfo);
			}

			ShowIndicatorOnRotatableObject();
			TutorialUIController_MBF.Instance.KillInGameCloudCoroutine();
			TutorialUIController_MBF.Instance.HideInGamePopup();
		}

		ServiceHoverInitializer sp = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
		// A popup already open when the step starts gets the same handling as one opened later,
		// with open false so fromOpen records it.
		if (sp.gameObject.activeSelf)
		{
			ButtonUI2 speedUpButton = GetSpeedUpButton();
			if (speedUpButton != null)
			{
				speedUpButton.SetButtonActive(true);
			}

			OnShowedServicePopup(false);
		}
	}

	private ButtonUI2 GetSpeedUpButton()
	{
		ServiceHoverUI serviceHoverUI = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverUI>();
		return serviceHoverUI.GetCustomerPanelController().GetSpeedupButton();
	}

	private void UIComponent_OnShow(UiPanel panel)
	{
		switch (panel)
		{
			case UiPanel.ServicePopup:
				HideInGameIndicator();
				if (stepInfo.StepTag == StepTag.massage_speed_up_2)
				{
					OnShowedServicePopup();
				}

				if (stepInfo.StepInfoType == StepInfoType.InGamePopup)
				{
					TutorialUIController_MBF.Instance.ShowGuidesInformation(stepInfo);
				}

				break;
		}
	}

	private void UIComponent_OnClose(UiPanel panel)
	{
		switch (panel)
		{
			case UiPanel.ServicePopup:
				// Back on the map, the object indicator returns (except for tip_treat_guests), the
				// UI arrow goes, and camera input blocked by first_client_speed_up is released.
				if (stepInfo.StepTag != StepTag.tip_treat_guests)
				{
					ShowIndicatorOnRotatableObject();
				}

				HideUiIndicator();
				ReferenceHolder.Get().engine.MainCamera.BlockUserInput = false;
				if (stepInfo.StepInfoType == StepInfoType.InGamePopup)
				{
					TutorialUIController_MBF.Instance.HideInGamePopup();
				}

				break;
		}
	}

	private void UIComponent_OnShowed(UiPanel panel)
	{
		switch (panel)
		{
			case UiPanel.ServicePopup:
				OnShowedServicePopup();
				break;
		}
	}

	private void OnShowedServicePopup(bool open = true)
	{
		fromOpen = open;
		StartCounting();
		if (stepInfo.StepTag == StepTag.first_client_speed_up)
		{
			ReferenceHolder.Get().engine.MainCamera.BlockUserInput = true;
		}

		TryShowBouncingAndBlinking(true);
	}

	protected override float GetArrowDelay()
	{
		// Example: the popup opened during massage_speed_up_2 gives 0.05s; if it was already open
		// at step start, or for any other step, the base delay applies.
		if (stepInfo.StepTag == StepTag.massage_speed_up_2 && fromOpen)
		{
			return 0.05f;
		}

		return base.GetArrowDelay();
	}

	private void TryShowBouncingAndBlinking(bool show)
	{
		if (!blinkingAndBouncing.Contains(stepInfo.StepTag))
		{
			return;
		}

		ButtonUI2 speedupButton = GetSpeedUpButton();
		if (speedupButton != null)
		{
			speedupButton.SetBlinking(show);
			speedupButton.SetBouncing(show);
		}
	}

	private void ShowArrownOnSpeeUpButton()
	{
		if (!showSpeedUpArrow.Contains(stepInfo.StepTag))
		{
			return;
		}

		ButtonUI2 speedupButton = GetSpeedUpButton();
		if (speedupButton != null)
		{
			TutorialUIController_MBF.Instance.ShowTutorialArrowUI(speedupButton.GetComponent<RectTransform>(),
				arrowPosition, stepInfo.uiArrowData.scale, -90f,
				TutorialUIController_MBF.HandAnimType.point_down);
		}
	}

	private void ShowIndicatorOnRotatableObject()
	{
		var target = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
		TutorialUIController_MBF.Instance.ShowIndictator(target,
			TutorialUIController_MBF.HandAnimType.point_down, 0f, 0f, false);
	}

	private void DiagnoseEneded_Notification(PatientCardOpenedEventArgs eventArgs)
	{
		// Example: client 57 finishes while client 100 still exists, so the step stays; null info,
		// client 100 itself, or client 100 missing each advance it.
		if (stepInfo.StepTag == StepTag.level_6_treatment_premium_info_speedup)
		{
			if (eventArgs.info == null)
			{
				GoToNextState();
			}
			else
			{
				if (eventArgs.info.ID == clientID ||
				    !ReferenceHolder.Get().clientController.IsClientWithIDExist(clientID))
				{
					GoToNextState();
				}
			}
		}
		else
		{
			if (stepInfo.StepTag == StepTag.first_client_speed_up)
			{
				ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = true;
			}

			GoToNextState();
		}

		// This runs whether or not the step advanced above, so for the premium step another
		// client's diagnosis ending also closes the popup.
		if (afterThisStepsCloseServicePopupWhenClientFinishedTreatment.ContainsKey(stepInfo.StepTag))
		{
			ServiceHoverInitializer servicePopup = UIManager.onGetPanelReference(UiPanel.ServicePopup)
				.GetComponent<ServiceHoverInitializer>();
			if (servicePopup.gameObject.activeSelf)
			{
				servicePopup.Exit();
			}
		}
	}
	

	private void GoToNextState()
	{
		set.SetNextStep();
		if (stepInfo.StepTag == StepTag.massage_speed_up_2 ||
		    stepInfo.StepTag == StepTag.massage_collect_reward_1_2)
		{
			StoryNotificationCenter.Instance.story.InvokeUpdate();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		NotificationCenter.Instance.DiagnoseEneded.Notification -= DiagnoseEneded_Notification;
		UIComponent.OnShowed -= UIComponent_OnShowed;
		UIComponent.OnClose -= UIComponent_OnClose;
		UIComponent.OnShow -= UIComponent_OnShow;
		HideUiIndicator();
		HideInGameIndicator();
		TryShowBouncingAndBlinking(false);
		ReferenceHolder.Get().engine.MainCamera.BlockUserInput = false;
	}

	protected override void ShowDelayedIndicator()
	{
		// massage_speed_up_2 gets no arrow; the delay only makes its speed-up button active, while
		// blinking and bouncing come from TryShowBouncingAndBlinking.
		if (stepInfo.StepTag == StepTag.massage_speed_up_2)
		{
			ButtonUI2 speedUpButton = GetSpeedUpButton();
			if (speedUpButton != null)
			{
				speedUpButton.SetButtonActive(setActive: true);
			}

			return;
		}

		ShowArrownOnSpeeUpButton();
	}
}
