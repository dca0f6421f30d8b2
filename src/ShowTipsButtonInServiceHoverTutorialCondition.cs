/// <summary>
/// Shows the tips button in the service hover above player level 3.
/// </summary>
public class ShowTipsButtonInServiceHoverTutorialCondition : BaseTutorialLinearCondition
{
	public ShowTipsButtonInServiceHoverTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return GameState.Get().actualLevel > 3;
	}
}
