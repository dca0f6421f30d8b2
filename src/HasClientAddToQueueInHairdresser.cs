/*
 * True only while the tutorial is on the level 3 hair salon add to queue step.
 */
using UnityEngine;

public class HasClientAddToQueueInHairdresser : BaseTutorialLinearCondition
{
	public HasClientAddToQueueInHairdresser()
	{
	}

	public override bool IsFulfilled()
	{
		return currentStepTag == StepTag.hair_salon_add_to_queue_lvl3;
	}
}
