/// <summary>
/// Enables the infographic button in the production popup once the step id reaches 8340.
/// </summary>
public class ShowProductionPopupWithWorkingInfographicButton : BaseTutorialLinearCondition
{
	public ShowProductionPopupWithWorkingInfographicButton() { }

	public override bool IsFulfilled()
	{
		return currentStepTagId >= 8340;
	}
}
