/// <summary>
/// Shows the chapter completed badge from player level 4 upward.
/// </summary>
public class ShowChapterCompletedBadgeTutorialCondition : BaseTutorialLinearCondition
{
	public ShowChapterCompletedBadgeTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return GameState.Get().actualLevel >= 4;
	}
}
