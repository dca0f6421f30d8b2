/// <summary>
/// Hides the speed up treatment button at step ids 2800 and 3000 and during
/// first_client_treatment_follow.
/// </summary>
public class ShowSpeedUpTreatmentButtonTutorialCondition : BaseTutorialLinearCondition
{
	public ShowSpeedUpTreatmentButtonTutorialCondition()
	{

	}

	public override bool IsFulfilled()
	{
		return currentStepTagId != 2800 && currentStepTagId != 3000 && !(currentStepTag == StepTag.first_client_treatment_follow);
	}
}
