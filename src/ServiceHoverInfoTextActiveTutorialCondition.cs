/*
 * Hides the service hover info text during the first client's add to queue, speed up and treatment
 * follow steps, and shows it on every other step.
 */
using System.Collections.Generic;

public class ServiceHoverInfoTextActiveTutorialCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> hideHoverSteps = new List<StepTag>
	{
		StepTag.first_client_add_to_queue,
		StepTag.first_client_speed_up,
		StepTag.first_client_treatment_follow
	};

	public ServiceHoverInfoTextActiveTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (hideHoverSteps.Contains(currentStepTag))
		{
			return false;
		}

		return true;
	}
}
