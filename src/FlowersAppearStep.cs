/*
 * Waits for a treatment room to show a regular or premium ready-to-treat badge and remembers that
 * building's tag. Once shown, the step blocks the UI while the camera moves to the building.
 * ShowDelayedIndicator removes the blocker after the delay, and OnDestroy removes it and clears
 * the badge callback.
 */
using BadgeSystem;
using Hospital;

public class FlowersAppearStep : DelayedArrowTutorialStep
{
	private string BuildingTag;


	protected override void SubscribeToCompleteNotification()
	{
	}

	protected override void PostShowStep()
	{
		UIManager.onShowPanel(UiPanel.UIBlocker);
		var target = HospitalAreasMapController.Map.FindRotatableObject(BuildingTag);
		if (target != null)
		{
			TutorialUIController_MBF.Instance.TargetCamera(target, stepInfo);
		}
	}

	protected override void SubscribeToConditionNotification()
	{
		// Plain assignment, so this replaces whatever callback was set before.
		BadgeController.onBadgeChangeState = onBadgeChangeState;
	}

	protected void onBadgeChangeState(BadgeParent parent, BadgeType type, string arg3)
	{
		if (parent == BadgeParent.TreatmentRoom)
		{
			if (type == BadgeType.ClientsReadyToTreat || type == BadgeType.ClientsPremiumReadyToTreat)
			{
				BuildingTag = arg3;
				SetConditionFulified();
			}
		}
	}

	protected override bool HasCondition()
	{
		return true;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		UIManager.onClosePanel(UiPanel.UIBlocker);
		BadgeController.onBadgeChangeState = null;
	}

	protected override void ShowDelayedIndicator()
	{
		UIManager.onClosePanel(UiPanel.UIBlocker);
	}
}
