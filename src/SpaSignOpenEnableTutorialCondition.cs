/// <summary>
/// Enables opening the spa sign once the step id reaches 4150.
/// </summary>
public class SpaSignOpenEnableTutorialCondition : BaseTutorialLinearCondition
{
	public SpaSignOpenEnableTutorialCondition()
	{

	}
	public override bool IsFulfilled()
	{
		return currentStepTagId >= 4150;
	}
}
