/*
 * Shows the plant speed up hover from level 5 on. Below that, the aloe vera and horse tail
 * tutorial tables show it only while producing, and default tables always show it.
 */
using Hospital;
using UnityEngine;

public class ShowPlantHoverForSpeedUpTutorialCondition : BaseTutorialLinearCondition
{
	private readonly Hospital.ProbeTable probeTable;

	public ShowPlantHoverForSpeedUpTutorialCondition(Hospital.ProbeTable probeTable)
	{
		this.probeTable = probeTable;
	}

	public override bool IsFulfilled()
	{
		if (GameState.Get().actualLevel >= 5)
		{
			return true;
		}
		switch (probeTable.flag)
		{
			case Hospital.ProbeTable.Flag.AloeVeraTutorial: return probeTable.GetTableState() == TableState.producing;
			case Hospital.ProbeTable.Flag.HorseTailTutorial: return probeTable.GetTableState() == TableState.producing;
			case Hospital.ProbeTable.Flag.Default: return true;
		}
		return true;
	}
}
