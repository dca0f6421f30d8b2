/*
 * Advances as soon as completion is subscribed, logging an error. Its condition is met when a
 * removed dummy's tag matches the step's camera target tag, and OnDestroy unsubscribes that
 * listener before the base teardown.
 */
using UnityEngine;

public class FollowClientFromGuestHouseToRelaxRoomStep : BaseTutorialStep
{
	protected override void SubscribeToCompleteNotification()
	{
		Debug.LogError("skip following VIP!");
		set.SetNextStep();
	}

	protected override void SubscribeToConditionNotification()
	{
		NotificationCenter.Instance.DummyRemoved.Notification += DummyRemoved_Notification;
	}

	private void DummyRemoved_Notification(DummyRemovedEventArgs eventArgs)
	{
		if (eventArgs.Obj.Tag == stepInfo.CameraTargetRotatableObjectTag)
		{
			SetConditionFulified();
		}
	}

	public override void OnDestroy()
	{
		NotificationCenter.Instance.DummyRemoved.Notification -= DummyRemoved_Notification;
		base.OnDestroy();
	}

	protected override bool HasCondition()
	{
		return true;
	}
}
