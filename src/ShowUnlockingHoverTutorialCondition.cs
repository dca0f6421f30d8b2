/*
 * Shows the unlocking hover of a rotatable object according to the tap and clean steps mapped to
 * its tag. A tag missing from either dictionary always shows the hover.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowUnlockingHoverTutorialCondition : BaseTutorialLinearCondition
{
	private readonly RotatableToUnlock rotatableToUnlock;

	private readonly Dictionary<string, StepTag> unlockingStepsTap = new Dictionary<string, StepTag>
	{
		{ "guest_house", StepTag.guest_house_tap},
		{ "main_gate", StepTag.main_gate_redirect_and_tap},
	};

	private readonly Dictionary<string, StepTag> unlockingStepsClean = new Dictionary<string, StepTag>
	{
		{ "guest_house", StepTag.guest_house_clean},
		{ "main_gate", StepTag.main_gate_clean}
	};

	public ShowUnlockingHoverTutorialCondition(RotatableToUnlock rotatableToUnlock)
	{
		this.rotatableToUnlock = rotatableToUnlock;
	}

	public override bool IsFulfilled()
	{
		if (!unlockingStepsTap.ContainsKey(rotatableToUnlock.Tag))
		{
			return true;
		}
		if (!unlockingStepsClean.ContainsKey(rotatableToUnlock.Tag))
		{
			return true;
		}
		var tapStep = currentStepTagId >= (int)unlockingStepsTap[rotatableToUnlock.Tag];
		// The step id must be at or past the tap step and strictly past the clean step, so for
		// main_gate the hover stays hidden through main_gate_clean itself.
		if (tapStep) tapStep = currentStepTagId > (int)unlockingStepsClean[rotatableToUnlock.Tag];
		return tapStep;
	}
}
