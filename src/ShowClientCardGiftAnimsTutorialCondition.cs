/*
 * Shows gift animations in the client card only during the premium next treatment open step and
 * the second client card info step.
 */
using System.Collections.Generic;

public class ShowClientCardGiftAnimsTutorialCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> animsSteps = new List<StepTag>
	{
		StepTag.level_6_premium_next_treatment_open,
		StepTag.level_6_client_card_info_2
	};

	public ShowClientCardGiftAnimsTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (animsSteps.Contains(currentStepTag))
		{
			return true;
		}
		return false;
	}
}
