/*
 * Blocks every main UI button during the massage treatment unwrap step. Outside that step the shop
 * button needs level 2 or above, and the other buttons stay enabled.
 */
using UnityEngine;

public class OnClickMainUIElementEnabledTutorialCondition : BaseTutorialLinearCondition
{
	private readonly HUDPanelButtons panelButton;

	public OnClickMainUIElementEnabledTutorialCondition(HUDPanelButtons panelButton)
	{
		this.panelButton = panelButton;
	}

	public override bool IsFulfilled()
	{
		if (currentStepTag == StepTag.massage_treatment_unwrap)
		{
			return false;
		}
		if (panelButton == HUDPanelButtons.Shop)
		{
			return GameState.Get().actualLevel > 1;
		}

		return true;
	}
}
