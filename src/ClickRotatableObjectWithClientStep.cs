/*
 * Finds a working HospitalRoom whose first patient is in bed and needs diagnosis for the step's
 * room type, then points at that room and moves the camera to it. Clicking that exact room, or any
 * client being sent to a beauty room, advances the set. The room is chosen once in
 * SubscribeToCompleteNotification, and PostShowStep uses it afterwards; if no room matches, no
 * indicator or camera move happens.
 */
using Hospital;
using System.Linq;
using System.Collections.Generic;

public class ClickRotatableObjectWithClientStep : BaseTutorialStep
{
	/// <summary>
	/// Stays null when no room qualifies.
	/// </summary>
	private RotatableObject rotatableObject;

	#region SubscribeToCompleteNotification
	protected override void SubscribeToCompleteNotification()
	{
		SetUpRotatable();
		NotificationCenter.Instance.OnClickWorking.Notification += OnClickWorking_Notification;
		NotificationCenter.Instance.ClientToBeautyRoomSended.Notification += ClientToBeautyRoomSended_Notification;
	}

	/// <summary>
	/// Any send advances the set, whichever client it concerns.
	/// </summary>
	private void ClientToBeautyRoomSended_Notification(SendClientToBeautyRoomEventArgs eventArgs)
	{
		set.SetNextStep();
	}

	/// <summary>
	/// Only the first patient in each room's list is checked, and the first qualifying room in
	/// FindObjectsOfType order is kept.
	/// </summary>
	private void SetUpRotatable()
	{
		List<HospitalRoom> list = UnityEngine.Object.FindObjectsOfType<HospitalRoom>().ToList<HospitalRoom>();
		foreach(HospitalRoom room in list)
		{
			if(room.state == RotatableObject.State.working)
			{
				IHospitalPatient patient = null;
				foreach (IHospitalPatient p in room.patientList)
				{
					patient = p;
					break;
				}
				if(patient != null && patient.GetState() is HospitalPatientInBedState && patient.GetHospitalCharacterInfo().IsRequireDiagnosisForType(stepInfo.diagRoomType))
				{
					rotatableObject = room;
					break;
				}
			}
		}
	}

	private void OnClickWorking_Notification(DummyRemovedEventArgs eventArgs)
	{
		// Compares the object itself rather than its tag, so another room of the same kind does
		// not count.
		if (eventArgs.Obj.Equals(rotatableObject))
		{
			set.SetNextStep();
		}
	}
	#endregion

	protected override void PostShowStep()
	{
		if (rotatableObject != null)
		{
			TutorialUIController_MBF.Instance.ShowIndictator(rotatableObject, TutorialUIController_MBF.HandAnimType.point_down);
			TutorialUIController_MBF.Instance.TargetCameraToPosition(rotatableObject.transform.position);

		}
	}

	#region OnDestroy
	public override void OnDestroy()
	{
		base.OnDestroy();
		HideInGameIndicator();

		NotificationCenter.Instance.OnClickWorking.Notification -= OnClickWorking_Notification;
		NotificationCenter.Instance.ClientToBeautyRoomSended.Notification -= ClientToBeautyRoomSended_Notification;
	}
	#endregion
}
