/// <summary>
/// Enables wave gifts once the step id reaches 11175.
/// </summary>
public class WaveGiftEnabledTutorialCondition : BaseTutorialLinearCondition
{

	public WaveGiftEnabledTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return currentStepTagId >= 11175;
	}
}
