/*
 * Spawns the tutorial client waiting at the entrance, unless one is already spawned, and aims the
 * camera at the current step's target; the step subscribes to no completion notification.
 */
using Hospital;

public class FirstClientWaitingForEnterStep : BaseTutorialStep
{
	protected override void SubscribeToCompleteNotification()
	{
	}

	protected override void PostShowStep()
	{
		if (!ReferenceHolder.Get().ReceptionSpawner.TutorialClientSpawned)
		{
			ReferenceHolder.Get().ReceptionSpawner.SpawnTutorialClient(
				BaseHospitalRoomPatientAI.SpawnMode.TutorialClientWaitingInEntrance);
			HospitalTutorialStep currentStep = TutorialController_MBF.Instance.CurrentStep;
			if (currentStep != null)
			{
				TutorialUIController_MBF.Instance.TargetCameraToVector(currentStep);
			}
		}
	}
}
