/// <summary>
/// True while the step id is 2000 or lower, and false after that.
/// </summary>
public class ShowDiagnosticCollectableAfterFirstPatientSpawnCollectable : BaseTutorialLinearCondition
{
	public ShowDiagnosticCollectableAfterFirstPatientSpawnCollectable()
	{

	}

	public override bool IsFulfilled()
	{
		return currentStepTagId <= 2000;
	}
}
