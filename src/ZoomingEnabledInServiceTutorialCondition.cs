/*
 * Disables zooming in the service view during the first client's treatment follow, speed up and
 * collect reward steps, and allows it on every other step.
 */
using System.Collections.Generic;

public class ZoomingEnabledInServiceTutorialCondition : BaseTutorialLinearCondition
{
	private System.Collections.Generic.List<StepTag> stepsZoomingDisabled = new System.Collections.Generic.List<StepTag>
	{
		StepTag.first_client_treatment_follow,
		StepTag.first_client_speed_up,
		StepTag.first_client_collect_reward
	};

	public ZoomingEnabledInServiceTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return !stepsZoomingDisabled.Contains(currentStepTag);
	}
}
