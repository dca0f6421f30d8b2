/*
 * Gates the shop button by level in the same way: at level 3 it also passes with no step info,
 * once the step id reaches hair_product_maker_build_end, or during a BlinkDrawerButtonStep
 * controller.
 */
using UnityEngine;

public class ClickShopButtonTutorialCondition : BaseTutorialLinearCondition
{
	StepTag unlockStepTag = StepTag.hair_product_maker_build_end;

	public ClickShopButtonTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (GameState.Get().actualLevel >= 4)
		{
			return true;
		}
		if (GameState.Get().actualLevel < 3)
		{
			return false;
		}

		if (stepInfo == null)
		{
			return true;
		}

		if (currentStepTagId >= (int)unlockStepTag || stepInfo.ControllerName == "BlinkDrawerButtonStep")
		{
			return true;
		}

		return false;

	}
}
