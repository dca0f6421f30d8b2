/*
 * Decides whether flower blinking is disabled. Any step outside the five listed tags returns true,
 * and the shampoo speed up and both flower steps return false.
 */
using UnityEngine;

public class FlowesBlinkingDisabledTutorialCondition : BaseTutorialLinearCondition
{
	public FlowesBlinkingDisabledTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (currentStepTag != StepTag.start_ella_chapter_hint_lvl4 && currentStepTag != StepTag.regenerating_shampoo_speed_up && currentStepTag != StepTag.flowers_intro && currentStepTag != StepTag.flowers_infographic && currentStepTag != StepTag.ella_start_freeplay)
		{
			return true;
		}
		if (currentStepTag == StepTag.regenerating_shampoo_speed_up || currentStepTag == StepTag.flowers_intro || currentStepTag == StepTag.flowers_infographic)
		{
			return false;
		}
		// Only start_ella_chapter_hint_lvl4 or ella_start_freeplay reach here; the result then
		// follows IsActive of a CloseServiceHoverConditionalFullscreenStep, and is true for any
		// other step type.
		if (step is CloseServiceHoverConditionalFullscreenStep)
		{
			CloseServiceHoverConditionalFullscreenStep CSHCFS = (CloseServiceHoverConditionalFullscreenStep) step;
			return CSHCFS.IsActive();
		}
		return true;
	}
}
