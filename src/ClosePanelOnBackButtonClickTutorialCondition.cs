/*
 * Lets the back button close any panel except the infographics panel during the level 4 harvest
 * and hair product maker production infographic steps.
 */
using Hospital;
using UnityEngine;

public class ClosePanelOnBackButtonClickTutorialCondition : BaseTutorialLinearCondition
{
	public readonly UiPanel panel;

	public ClosePanelOnBackButtonClickTutorialCondition(UiPanel panel)
	{
		this.panel = panel;
	}

	public override bool IsFulfilled()
	{
		// Both blocking checks need the panel to be InfoGraphics, so other panels close on these
		// steps too.
		if (currentStepTag == StepTag.level_4_harvest_infographic && panel == UiPanel.InfoGraphics)
		{
			return false;
		}
		if (currentStepTag == StepTag.hair_product_maker_production_infographic && panel == UiPanel.InfoGraphics)
		{
			return false;
		}
		return true;
	}
}
