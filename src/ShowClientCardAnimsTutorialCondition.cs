/*
 * Hides client card animations during the five level 6 relax zone, client card info and premium
 * next treatment steps listed, and shows them on every other step.
 */
using System.Collections.Generic;
using System.Linq;

public class ShowClientCardAnimsTutorialCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> hideAnimsSteps = new List<StepTag>
	{
		StepTag.level_6_tap_relax_zone,
		StepTag.level_6_client_card_info,
		StepTag.level_6_client_card_info_visit,
		StepTag.level_6_premium_next_treatment_open,
		StepTag.level_6_client_card_info_2
	};

	public ShowClientCardAnimsTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (hideAnimsSteps.Contains(currentStepTag))
		{
			return false;
		}
		return true;
	}
}
