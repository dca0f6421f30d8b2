/*
 * Reports the camera as blocked only while the current step is guest_house_tap, the single entry
 * in the list.
 */
using System.Collections.Generic;

public class CameraBlockedTutorialCondition : BaseTutorialLinearCondition
{
	private List<StepTag> cameraBlockedSteps = new List<StepTag>
	{
		StepTag.guest_house_tap
	};

	public CameraBlockedTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return cameraBlockedSteps.Contains(currentStepTag);
	}
}
