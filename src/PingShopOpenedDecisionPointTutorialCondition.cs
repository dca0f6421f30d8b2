/*
 * Skips the shop opened decision point ping during the two free diamonds tutorial steps and sends
 * it on any other step.
 */
using System.Collections.Generic;

public class PingShopOpenedDecisionPointTutorialCondition : BaseTutorialLinearCondition
{
	private List<StepTag> notPingAtSteps = new List<StepTag>
	{
		StepTag.free_diamonds_iap_shop_arrow,
		StepTag.free_diamonds_tutorial_2
	};

	public PingShopOpenedDecisionPointTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return !notPingAtSteps.Contains(currentStepTag);
	}
}
