/// <summary>
/// Lets story chapters be dismissed from player level 8 upward, whatever the tutorial step.
/// </summary>
public class CanDismissStoryChapterTutorialCondition : BaseTutorialLinearCondition
{
	public CanDismissStoryChapterTutorialCondition()
	{

	}

	public override bool IsFulfilled()
	{
		return GameState.Get().actualLevel >= 8;
	}
}
