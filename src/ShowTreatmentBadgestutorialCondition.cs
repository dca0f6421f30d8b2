/// <summary>
/// Shows treatment badges from level 5, or below that once the step id reaches 8350.
/// </summary>
public class ShowTreatmentBadgestutorialCondition : BaseTutorialLinearCondition
{

	public ShowTreatmentBadgestutorialCondition()
	{

	}
	public override bool IsFulfilled()
	{
		if (GameState.Get().actualLevel >= 5)
		{
			return true;
		}
		return currentStepTagId >= 8350;
	}
}
