/*
 * Blocks the client card buttons only while the tutorial is on one of the two level 6 client card
 * info steps listed below, and on no other step.
 */
using System.Collections.Generic;

public class BlockClientCardButtonsTutorialCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> steps = new List<StepTag>
	{
		StepTag.level_6_client_card_info,
		StepTag.level_6_client_card_info_2
	};

	public BlockClientCardButtonsTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (steps.Contains(currentStepTag))
		{
			return true;
		}
		return false;
	}
}
