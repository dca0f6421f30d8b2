/// <summary>
/// Enables the sell button for full storage once the step id reaches 10780.
/// </summary>
public class EnableONSellFullStorigeButtonTutorialCondition : BaseTutorialLinearCondition
{
	public EnableONSellFullStorigeButtonTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return currentStepTagId >= 10780;
	}
}
