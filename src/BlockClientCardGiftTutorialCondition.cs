/*
 * Blocks the client card gift only during the first level 6 client card info step; every other
 * step returns false.
 */
using System.Collections.Generic;

public class BlockClientCardGiftTutorialCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> steps = new List<StepTag>
	{
		StepTag.level_6_client_card_info
	};

	public BlockClientCardGiftTutorialCondition()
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
