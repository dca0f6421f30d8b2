/*
 * True only during the level 3 massage add to queue step.
 */
using UnityEngine;

public class HasClientAddToQueueInMassage : BaseTutorialLinearCondition
{
	public HasClientAddToQueueInMassage()
	{
	}

	public override bool IsFulfilled()
	{
		return currentStepTag == StepTag.massage_add_to_queue_lvl3;
	}
}
