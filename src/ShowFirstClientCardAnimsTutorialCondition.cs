/*
 * Shows the first client card animations only during the relax zone tap and the two level 6 client
 * card info steps listed.
 */
using System.Collections.Generic;

public class ShowFirstClientCardAnimsTutorialCondition : BaseTutorialLinearCondition
{
	private readonly List<StepTag> animsSteps = new List<StepTag>
	{
		StepTag.level_6_tap_relax_zone,
		StepTag.level_6_client_card_info,
		StepTag.level_6_client_card_info_visit
	};

	public ShowFirstClientCardAnimsTutorialCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (animsSteps.Contains(currentStepTag))
		{
			return true;
		}
		return false;
	}
}
