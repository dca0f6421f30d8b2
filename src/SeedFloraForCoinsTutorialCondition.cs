/*
 * Makes seeding flora cost coins except during the clay collect and tree grow steps, where seeding
 * is free.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeedFloraForCoinsTutorialCondition : BaseTutorialNonLinearCondition
{
	private readonly List<StepTag> seedForFreeSteps = new List<StepTag>
	{
		StepTag.start_clay_collect,
		StepTag.start_tree_grow
	};

	public SeedFloraForCoinsTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return !seedForFreeSteps.Contains(currentStepTag);
	}
}
