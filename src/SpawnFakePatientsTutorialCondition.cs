/// <summary>
/// Spawns fake patients only from player level 2 upward.
/// </summary>
public class SpawnFakePatientsTutorialCondition : BaseTutorialLinearCondition
{
	public SpawnFakePatientsTutorialCondition()
	{

	}

	public override bool IsFulfilled()
	{
		return GameState.Get().actualLevel > 1;
	}
}
