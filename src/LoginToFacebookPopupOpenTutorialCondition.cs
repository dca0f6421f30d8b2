/// <summary>
/// Allows the login popup only after the step id passes 11100.
/// </summary>
public class LoginToFacebookPopupOpenTutorialCondition : BaseTutorialLinearCondition
{

	public LoginToFacebookPopupOpenTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return currentStepTagId > 11100;
	}
}
