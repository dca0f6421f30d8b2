/// <summary>
/// Has the camera follow Boat1 until it docks. If the boat is free or at sea, the step listens for
/// dock completion and starts the delay countdown; otherwise it advances at once. With the
/// overridden 1.5 second delay, ShowDelayedIndicator makes the camera follow the boat's first child
/// transform when one exists. A dock notification for Boat1 advances the step, and OnDestroy stops
/// the camera follow and unsubscribes.
/// </summary>
public class FollowBoatStep : DelayedArrowTutorialStep
{
	private BoatsController.BoatType boatType;

	public FollowBoatStep()
	{
	}

	protected override void SubscribeToCompleteNotification()
	{
		boatType = BoatsController.BoatType.Boat1;
		var boat = ReferenceHolder.Get().boatsController.GetBoatByType(boatType);
		if (boat.BoatCurrentStatus == Boat.BoatStatus.boatFree ||
		    boat.BoatCurrentStatus == Boat.BoatStatus.boatAtSea)
		{
			NotificationCenter.Instance.BoatDockCompleted.Notification += BoatDockCompleted_Notification;
			StartCameraFollow();
		}
		else
		{
			set.SetNextStep();
		}
	}

	private void StartCameraFollow()
	{
		StartCounting();
	}

	private void BoatDockCompleted_Notification(BoatDockEventArgs eventArgs)
	{
		if (eventArgs.boatType == boatType)
		{
			set.SetNextStep();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		ReferenceHolder.Get().engine.MainCamera.StopFollowing();
		NotificationCenter.Instance.BoatDockCompleted.Notification -= BoatDockCompleted_Notification;
	}

	protected override void ShowDelayedIndicator()
	{
		var boat = ReferenceHolder.Get().boatsController.GetBoatByType(boatType);

		if (boat != null && boat.gameObject != null && boat.gameObject.transform.childCount > 0)
		{
			var model = boat.gameObject.transform.GetChild(0);
			if (model != null)
			{
				ReferenceHolder.Get().engine.MainCamera.FollowGameObject(model);
			}
		}
	}

	protected override float GetArrowDelay()
	{
		return 1.5f;
	}
}
