/// <summary>
/// Blocks clicks on the HUD coins only during the free diamonds shop arrow step.
/// </summary>
public class HUDCoinsClickTutorialCondition : BaseTutorialLinearCondition
{

	public HUDCoinsClickTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return !(currentStepTag == StepTag.free_diamonds_iap_shop_arrow);
	}
}
