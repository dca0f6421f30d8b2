/*
 * Decides whether a probe table shows its seed hover: it always does from level 5 or step id 8200.
 * Before that, the table's tutorial flag picks the rule.
 */
using Hospital;
using UnityEngine;

public class ShowPlantHoverForSeedTutorialCondition : BaseTutorialLinearCondition
{
	private readonly Hospital.ProbeTable probeTable;

	public ShowPlantHoverForSeedTutorialCondition(Hospital.ProbeTable probeTable)
	{
		this.probeTable = probeTable;
	}

	public override bool IsFulfilled()
	{
		if (GameState.Get().actualLevel >= 5)
		{
			return true;
		}

		if (currentStepTagId >= 8200)
		{
			return true;
		}

		switch (probeTable.flag)
		{
			case Hospital.ProbeTable.Flag.AloeVeraTutorial:
				// The aloe vera table shows it only when empty during the aloe vera seed step, and
				// the horse tail table never does.
				return probeTable.GetTableState() == TableState.empty && currentStepTag == StepTag.level_4_aloevera_seed;
			case Hospital.ProbeTable.Flag.HorseTailTutorial:
				return false;
			case Hospital.ProbeTable.Flag.Default: return true;
		}
		return true;
	}
}
