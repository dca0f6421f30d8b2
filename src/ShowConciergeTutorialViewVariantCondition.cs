/*
 * Selects the tutorial variant of the concierge view only while the step is
 * concierge_house_indicator2 or collect_order_vouchers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowConciergeTutorialViewVariantCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> showViewSteps = new List<StepTag>
	{
		StepTag.concierge_house_indicator2,
		StepTag.collect_order_vouchers
	};

	public ShowConciergeTutorialViewVariantCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return showViewSteps.Contains(currentStepTag);
	}
}
