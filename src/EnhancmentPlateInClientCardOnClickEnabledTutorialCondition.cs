/*
 * Disables clicks on the enhancement plate in the client card during the three level 6 client card
 * info steps, and enables them on every other step.
 */
using System.Collections.Generic;

public class EnhancmentPlateInClientCardOnClickEnabledTutorialCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> disableOnClickInSteps = new List<StepTag>
	{
		StepTag.level_6_client_card_info,
		StepTag.level_6_client_card_info_enhancements,
		StepTag.level_6_client_card_info_visit
	};

	public EnhancmentPlateInClientCardOnClickEnabledTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return !disableOnClickInSteps.Contains(currentStepTag);
	}
}
