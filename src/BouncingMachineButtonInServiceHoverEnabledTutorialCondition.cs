/// <summary>
/// Allows the bouncing machine button in the service hover on every step except four level 6 client
/// card and premium treatment steps, where IsFulfilled returns false.
/// </summary>
public class BouncingMachineButtonInServiceHoverEnabledTutorialCondition : BaseTutorialLinearCondition
{
	public BouncingMachineButtonInServiceHoverEnabledTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return !(currentStepTag == StepTag.level_6_client_card_info_visit) &&
			!(currentStepTag == StepTag.level_6_treatment_premium_info) &&
			!(currentStepTag == StepTag.level_6_client_card_treatment_speed_up) &&
			!(currentStepTag == StepTag.level_6_treatment_premium_info_speedup);
	}
}
