/// <summary>
/// Enables the cooldown after a premium client only above player level 6.
/// </summary>
public class CooldownAfterPremiumClientEnabledTutorialCondition : BaseTutorialLinearCondition
{
	public CooldownAfterPremiumClientEnabledTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return GameState.Get().actualLevel > 6;
	}
}
