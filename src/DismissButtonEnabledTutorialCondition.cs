/*
 * Hides the dismiss button during the nine level 6 client card and premium treatment steps in the
 * list, and shows it on every other step.
 */
using System.Collections.Generic;

public class DismissButtonEnabledTutorialCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> dismissButtonHideSteps = new List<StepTag>
	{
		StepTag.level_6_client_card_info,
		StepTag.level_6_client_card_info_enhancements,
		StepTag.level_6_client_card_info_visit,
		StepTag.level_6_client_card_treatment_speed_up,
		StepTag.level_6_treatment_premium_info_speedup,
		StepTag.level_6_treatment_premium_first_treatment_completed,
		StepTag.level_6_premium_next_treatment_open,
		StepTag.level_6_client_card_info_2,
		StepTag.level_6_treatment_premium_info
	};

	public DismissButtonEnabledTutorialCondition() : base()
	{
	}

	public override bool IsFulfilled()
	{
		// Only membership counts; the order of the list entries has no effect on the result.
		return !dismissButtonHideSteps.Contains(currentStepTag);
	}
}
