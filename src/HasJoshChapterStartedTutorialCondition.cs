/// <summary>
/// Treats the chapter as started once the step tag's integer value reaches 5200.
/// </summary>
public class HasJoshChapterStartedTutorialCondition : BaseTutorialLinearCondition
{
	public HasJoshChapterStartedTutorialCondition()
	{

	}

	public override bool IsFulfilled()
	{
		return (int)currentStepTag >= 5200;
	}
}
