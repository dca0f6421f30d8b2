/*
 * Makes the step's condition true once VisitingController reports visiting: immediately if it
 * already does, otherwise on the next WiseHospitalLoaded notification, whose handler then
 * unsubscribes itself.
 */
using Hospital;

public class FullScreenPopupInVisitingModeStep : BaseTutorialStep
{
	protected override void SubscribeToCompleteNotification()
	{
	}

	protected override void SubscribeToConditionNotification()
	{
		if (VisitingController.Instance.IsVisiting)
		{
			SetConditionFulified();
		}
		else
		{
			NotificationCenter.Instance.WiseHospitalLoaded.Notification += WiseHospitalLoaded_Notification;
		}
	}

	private void WiseHospitalLoaded_Notification(BaseNotificationEventArgs eventArgs)
	{
		SetConditionFulified();
		NotificationCenter.Instance.WiseHospitalLoaded.Notification -= WiseHospitalLoaded_Notification;
	}

	protected override bool HasCondition()
	{
		return true;
	}

	public override void OnDestroy()
	{
		NotificationCenter.Instance.WiseHospitalLoaded.Notification -= WiseHospitalLoaded_Notification;
	}
}
