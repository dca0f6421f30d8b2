/// <summary>
/// Disables opening the client card while collecting during the premium next treatment open step
/// and the second client card info step.
/// </summary>
public class OpenClientCardWhenCollectingCollectablesDisbledTutorialCondition : BaseTutorialLinearCondition
{
	public OpenClientCardWhenCollectingCollectablesDisbledTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return !(currentStepTag == StepTag.level_6_premium_next_treatment_open) &&
			!(currentStepTag == StepTag.level_6_client_card_info_2);
	}
}
