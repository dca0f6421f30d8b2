/*
 * Guides the player to put the step's target object into edit mode. PostShowStep places a
 * tap-and-hold indicator on the object, and the step advances when the edit-mode notification
 * carries that object's tag. OnDestroy hides the indicator and unsubscribes.
 */
using Hospital;
using UnityEngine;

public class EnterEditModeStep : BaseTutorialStep
{
	protected override void SubscribeToCompleteNotification()
	{
		NotificationCenter.Instance.RotatableObjectEnterEditMode.Notification += RotatableObjectEnterEditMode_Notification;
	}

	private void RotatableObjectEnterEditMode_Notification(SetCurrentlyPointedMachineEventArgs eventArgs)
	{
		if (eventArgs.obj.Tag == stepInfo.CameraTargetRotatableObjectTag)
		{
			set.SetNextStep();
		}
	}

	protected override void PostShowStep()
	{
		var target = HospitalAreasMapController.Map.FindRotatableObject(
			stepInfo.CameraTargetRotatableObjectTag);
		TutorialUIController_MBF.Instance.ShowIndictator(target,
			TutorialUIController_MBF.HandAnimType.tap_hold, 0f, 0f, false);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		HideInGameIndicator();
		NotificationCenter.Instance.RotatableObjectEnterEditMode.Notification -=
			RotatableObjectEnterEditMode_Notification;
	}
}
