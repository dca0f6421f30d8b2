/// <summary>
/// Shows the collect hover after producing from level 5, or below that once the step id reaches
/// 8200.
/// </summary>
public class ShowCollectHoverAfterProducingTutorialCondition : BaseTutorialLinearCondition
{
	public ShowCollectHoverAfterProducingTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (GameState.Get().actualLevel >= 5)
		{
			return true;
		}

		return currentStepTagId >= 8200;
	}
}
