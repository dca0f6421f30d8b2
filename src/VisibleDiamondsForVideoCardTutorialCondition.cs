/// <summary>
/// Needs level 6 or above, or level 5 with at least 20 experience, and also a step id of 9555 or
/// more.
/// </summary>
public class VisibleDiamondsForVideoCardTutorialCondition : BaseTutorialLinearCondition
{
	public VisibleDiamondsForVideoCardTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return (GameState.Get().actualLevel > 5 || (GameState.Get().actualLevel == 5 &&
			GameState.Get().ExperienceAmount >= 20)) &&
			!(currentStepTagId < 9555);
	}
}
