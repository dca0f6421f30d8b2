/*
 * Decides whether a hover or panel may be closed. Each constructor sets either the hover type or
 * the panel, and the other field keeps None or Default, so only one check can match.
 */
using Hospital;
using SimpleUI;
using UnityEngine;

public class HoverCloseEnabledTutorialCondition : BaseTutorialLinearCondition
{
	private readonly SimpleUI.HoverType hoverType = SimpleUI.HoverType.None;
	private readonly UiPanel panel = UiPanel.Default;

	public HoverCloseEnabledTutorialCondition(SimpleUI.HoverType hoverType)
	{
		this.hoverType = hoverType;
	}

	public HoverCloseEnabledTutorialCondition(UiPanel panel)
	{
		this.panel = panel;
	}

	public override bool IsFulfilled()
	{
		// The unlockable object hover cannot close during the guest house clean step.
		if (hoverType == SimpleUI.HoverType.RotatableToUnlockHover && currentStepTag == StepTag.guest_house_clean)
		{
			return false;
		}

		if (panel == UiPanel.ServicePopup)
		{
			// The service popup stays open during the first client's add to queue and speed up
			// steps.
			if (currentStepTag == StepTag.first_client_add_to_queue || currentStepTag == StepTag.first_client_speed_up)
			{
				return false;
			}
		}

		return true;
	}
}
