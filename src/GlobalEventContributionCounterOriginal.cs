/*
 * Contribution counter whose start and stop do nothing, so CurrentContribution keeps its initial
 * zero.
 */
using Hospital;
using UnityEngine;

public class GlobalEventContributionCounterOriginal : GlobalEventTimer
{
	public GlobalEventContributionCounterOriginal ()
	{
		
	}

	public override void StartCountingContribution ()
	{
	}
	
	public override void StopCountingContribution ()
	{
	}
}
