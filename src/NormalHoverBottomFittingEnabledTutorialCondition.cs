/*
 * Enables bottom fitting for a hover except a probe table hover during the level 4 aloe vera speed
 * up step; a null hover always passes.
 */
using Hospital;
using SimpleUI;
using UnityEngine;

public class NormalHoverBottomFittingEnabledTutorialCondition : BaseTutorialLinearCondition
{
	private readonly SimpleUI.BaseHover hover;

	public NormalHoverBottomFittingEnabledTutorialCondition(SimpleUI.BaseHover hover)
	{
		this.hover = hover;
	}

	public override bool IsFulfilled()
	{
		if (hover != null)
		{
			if (hover is Hospital.ProbeTableHover && currentStepTag == StepTag.level_4_aloevera_speed_up)
			{
				return false;
			}
		}
		return true;
	}
}
