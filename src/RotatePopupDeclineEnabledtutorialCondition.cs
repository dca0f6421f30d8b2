/*
 * Disables the decline button of the rotate popup only during the massage treatment unwrap step.
 */
using UnityEngine;

public class RotatePopupDeclineEnabledtutorialCondition : BaseTutorialLinearCondition
{

	public RotatePopupDeclineEnabledtutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return !(currentStepTag == StepTag.massage_treatment_unwrap);
	}
}
