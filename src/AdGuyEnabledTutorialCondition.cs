/// <summary>
/// Reports true once the current step tag id is 10750 or higher, and false on every earlier step.
/// </summary>
public class AdGuyEnabledTutorialCondition : BaseTutorialLinearCondition
{
	public AdGuyEnabledTutorialCondition()
	{

	}

	public override bool IsFulfilled()
	{
		return currentStepTagId >= 10750;
	}
}
