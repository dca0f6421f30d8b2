/*
 * Advances past itself right after nudging the tutorial patient. A patient going to the entrance
 * starts being followed, and one waiting to enter gets the camera aimed at the current step; with
 * no tutorial patient, the step just advances.
 */
using Hospital;

public class FirstClientGoingToEntranceStep : BaseTutorialStep
{
	protected override void SubscribeToCompleteNotification()
	{
	}

	protected override void PostShowStep()
	{
		if (ReferenceHolder.Get().ReceptionSpawner.tutorialPatient != null)
		{
			if (ReferenceHolder.Get().ReceptionSpawner.tutorialPatient.GetState() is
				HospitalPatientGoingToEntranceState)
			{
				ReferenceHolder.Get().ReceptionSpawner.tutorialPatient.StartFollowing();
			}
			else if (ReferenceHolder.Get().ReceptionSpawner.tutorialPatient.GetState() is
			         HospitalPatientWaitingForEnterState)
			{
				var currentStep = TutorialController_MBF.Instance.CurrentStep;
				if (currentStep != null)
				{
					TutorialUIController_MBF.Instance.TargetCameraToVector(currentStep);
				}
			}
		}

		set.SetNextStep();
	}
}
