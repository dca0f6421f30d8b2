/// <summary>
/// Charges for video diamonds in the shop except during the two free diamonds tutorial steps.
/// </summary>
public class VideoDiamondsInShopNotForFreeTutorialCondition : BaseTutorialLinearCondition
{
	public VideoDiamondsInShopNotForFreeTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		return !(currentStepTag == StepTag.free_diamonds_tutorial_2) &&
			!(currentStepTag == StepTag.free_diamonds_iap_shop_arrow);
	}
}
