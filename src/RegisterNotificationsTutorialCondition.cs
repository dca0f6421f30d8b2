/// <summary>
/// Registers notifications from step id 7400, or on any step above level 4.
/// </summary>
public class RegisterNotificationsTutorialCondition : BaseTutorialLinearCondition
{
	public RegisterNotificationsTutorialCondition()
	{

	}
	public override bool IsFulfilled()
	{
		return currentStepTagId >= 7400 || GameState.Get().actualLevel > 4;
	}
}
