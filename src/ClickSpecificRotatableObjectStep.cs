/*
 * Waits for a click on one particular FloraProductionMachine: the one with the step's camera
 * target tag at the step's RotatablePosition. It is found once when subscribing. PostShowStep
 * turns the camera to it and calls StartCounting, and ShowDelayedIndicator points at it. Working
 * and locked clicks both go through HandleOnClick, which advances the set when the clicked
 * object's tag matches.
 */
using Hospital;
using System.Linq;
using System.Collections.Generic;
public class ClickSpecificRotatableObjectStep : DelayedArrowTutorialStep
{
	private RotatableObject rotatable;

	#region SubscribeToCompleteNotification
	protected override void SubscribeToCompleteNotification()
	{
		NotificationCenter.Instance.OnClickWorking.Notification += OnClickWorking_Notification;
		NotificationCenter.Instance.OnClickLocked.Notification += OnClickLocked_Notification;
		rotatable = GetRotatable();
	}

	protected override void PostShowStep()
	{
		RedirectCameraToRotatable();
		StartCounting();
	}

	private void OnClickLocked_Notification(DummyRemovedEventArgs eventArgs)
	{
		HandleOnClick(eventArgs);
	}

	private void OnClickWorking_Notification(DummyRemovedEventArgs eventArgs)
	{
		HandleOnClick(eventArgs);
	}

	private void HandleOnClick(DummyRemovedEventArgs eventArgs)
	{
		if (rotatable == null)
		{
			return;
		}

		// Compares by tag only, so a click on another machine with the same tag also advances the
		// set.
		if (eventArgs.Obj.Tag == rotatable.Tag)
		{
			set.SetNextStep();
		}
	}
	#endregion

	/// <summary>
	/// Returns the first match in FindObjectsOfType order, or null. With null, clicks are ignored
	/// and neither the camera move nor the arrow happens.
	/// </summary>
	private RotatableObject GetRotatable()
	{
		List<FloraProductionMachine> list = UnityEngine.Object.FindObjectsOfType<FloraProductionMachine>().ToList<FloraProductionMachine>();
		foreach (FloraProductionMachine plant in list)
		{
			if (plant.Tag == stepInfo.CameraTargetRotatableObjectTag && plant.position == stepInfo.RotatablePosition)
			{
				return plant;
			}
		}

		return null;
	}

	private void RedirectCameraToRotatable()
	{
		if (rotatable != null)
		{
			TutorialUIController_MBF.Instance.TargetCamera(rotatable, stepInfo);
		}
	}

	private void ShowArrowOnRotatable(bool show)
	{
		if (show)
		{
			if (rotatable != null)
			{
				TutorialUIController_MBF.Instance.ShowIndictator(rotatable, TutorialUIController_MBF.HandAnimType.point_down);
			}
		}
		else
		{
			HideInGameIndicator();
		}
	}

	#region OnDestroy
	public override void OnDestroy()
	{
		base.OnDestroy();

		NotificationCenter.Instance.OnClickWorking.Notification -= OnClickWorking_Notification;
		NotificationCenter.Instance.OnClickLocked.Notification -= OnClickLocked_Notification;

		ShowArrowOnRotatable(false);
	}
	#endregion

	protected override void ShowDelayedIndicator()
	{
		ShowArrowOnRotatable(true);
	}
}
