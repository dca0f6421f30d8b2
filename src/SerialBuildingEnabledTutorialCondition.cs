/*
 * Disables serial building for the MineralClay building during the level 15 clay build confirm and
 * outro steps; other buildings and steps stay enabled.
 */
using System.Collections.Generic;

public class SerialBuildingEnabledTutorialCondition : BaseTutorialLinearCondition
{
	private readonly string buildingTag;
	private readonly List<StepTag> steps = new List<StepTag>
	{
		StepTag.level_15_mineral_clay_build_confirm,
		StepTag.level_15_mineral_clay_outro
	};

	public SerialBuildingEnabledTutorialCondition(string buildingTag)
	{
		this.buildingTag = buildingTag;
	}

	public override bool IsFulfilled()
	{
		if (steps.Contains(currentStepTag) && buildingTag == "MineralClay")
		{
			return false;
		}
		return true;
	}
}
