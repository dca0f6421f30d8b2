/*
 * True only while the step is main_gate_redirect_and_tap or main_gate_clean, the two entries of
 * the list.
 */
using System.Collections.Generic;

public class TapOnMainGateTutorialCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> hideHoverSteps = new List<StepTag>
	{
		StepTag.main_gate_redirect_and_tap,
		StepTag.main_gate_clean
	};

	public TapOnMainGateTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (hideHoverSteps.Contains(currentStepTag))
		{
			return true;
		}

		return false;
	}
}
