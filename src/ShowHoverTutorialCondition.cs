/*
 * Hides every hover until the step id reaches terms_of_service, and RemoveObstacle hovers also
 * need level 4 or above.
 */
using UnityEngine;
using SimpleUI;

public class ShowHoverTutorialCondition : BaseTutorialLinearCondition
{
	private readonly StepTag lockingStepTag = StepTag.terms_of_service;
	private readonly SimpleUI.HoverType hoverType = SimpleUI.HoverType.None;

	public ShowHoverTutorialCondition(SimpleUI.HoverType hoverType = SimpleUI.HoverType.None)
	{
		this.hoverType = hoverType;
	}

	public override bool IsFulfilled()
	{
		var fullfilled = currentStepTagId >= (int)lockingStepTag;
		// With the default None hover type only the step check applies.
		return hoverType == SimpleUI.HoverType.RemoveObstacle ? fullfilled && !(GameState.Get().actualLevel < 4) : fullfilled;
	}
}
