/*
 * Points an in-game hand indicator at a static room (boutique, enhancement shop or concierge
 * house, chosen by the step's staticRoom). The step advances once its configured panel starts
 * showing. Two tags add side effects on show: one switches the boutique on, and the other sets the
 * HUD concierge button from the tutorial condition.
 */
using UnityEngine;
using SimpleUI;
using Hospital;
using MyBeautyFactory;

public class OnWorkingStaticRoomClickStep : BaseTutorialStep
{
	public OnWorkingStaticRoomClickStep() : base()
	{
	}

	protected override void SubscribeToCompleteNotification()
	{
		UIComponent.OnShow += UIComponent_OnShow;
	}

	private void UIComponent_OnShow(UiPanel panel)
	{
		if (panel == stepInfo.panel)
		{
			set.SetNextStep();
		}
	}

	protected override void PostShowStep()
	{
		var target = GetStaticRoomGameObject();
		if (target == null)
		{
			// A missing room is only logged; the step still waits for the panel.
			Debug.LogError("static room not found: " + stepInfo.staticRoom);
		}
		else
		{
			TutorialUIController_MBF.Instance.ShowIndictator(target,
			                                                 Vector3.zero,
			                                                 false,
			                                                 false,
			                                                 TutorialUIController_MBF.HandAnimType.point_down);
		}

		if (stepInfo.StepTag == StepTag.level_7_boutique_arrow)
		{
			ReferenceHolder.Get().Pharmacy.TurnBeutiqueOn();
		}
		if (stepInfo.StepTag == StepTag.concierge_house_indicator2)
		{
			MyBeautyFactory.HUDPanelUI hud = UIManager.onGetPanelReference.Invoke(UiPanel.MainUI).GetComponent<MyBeautyFactory.HUDPanelUI>();
			if (hud != null)
			{
				// Button visibility comes from the tutorial condition, and nothing is set if the
				// HUD component is absent.
				hud.SetConciergeAccessButtonActive(TutorialConditions_MBF.ShowConciergeButton());
			}
		}
	}

	public override void OnDestroy()
	{
		HideInGameIndicator();
		UIComponent.OnShow -= UIComponent_OnShow;
		base.OnDestroy();
	}

	private GameObject GetStaticRoomGameObject()
	{
		// The boutique comes straight from the map's pharmacy reference; the other two rooms are
		// found by scene search and return null when absent.
		switch(stepInfo.staticRoom)
		{
		case StaticRoom.Boutique:
			return HospitalAreasMapController.Map.pharmacy.gameObject;
		case StaticRoom.EnhancementShop:
			RetailShop retailShop = FindObjectOfType<RetailShop>();
			return retailShop == null? null : retailShop.gameObject;
		case StaticRoom.ConciergeHouse:
			Concierge concierge = FindObjectOfType<Concierge>();
			return concierge == null? null : concierge.gameObject;
		default:
			return null;
		}
	}
}
