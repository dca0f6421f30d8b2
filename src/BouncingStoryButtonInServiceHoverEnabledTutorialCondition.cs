/// <summary>
/// Allows the bouncing story button in the service hover on every step except the same four level 6
/// client card and premium treatment steps, where it returns false.
/// </summary>
public class BouncingStoryButtonInServiceHoverEnabledTutorialCondition : BaseTutorialLinearCondition
{
	public BouncingStoryButtonInServiceHoverEnabledTutorialCondition() { }

	public override bool IsFulfilled()
	{
		return !(currentStepTag == StepTag.level_6_client_card_info_visit) &&
			!(currentStepTag == StepTag.level_6_treatment_premium_info) &&
			!(currentStepTag == StepTag.level_6_client_card_treatment_speed_up) &&
			!(currentStepTag == StepTag.level_6_treatment_premium_info_speedup);
		
	}
}
