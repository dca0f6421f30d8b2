/*
 * Guides the player through cleaning a target object. While the unlock hover is open, it points a
 * swipe-down hand at the hover's clean element and blocks camera input; it hides the hand when the
 * draggable tool is shown or an object is cleaned. Subscriptions to five NotificationCenter events
 * are made in SubscribeToCompleteNotification and removed in OnDestroy, which also restores camera
 * input. Cleaning the object whose tag matches the step's camera target advances the set. Closing
 * the hover moves the set to the ON_CLICK_STEP previous step, and an already unlocked guest-house
 * gate moves it to the SKIP_STEP one.
 */
using Hospital;
using SimpleUI;

public class CleanStep : BaseTutorialStep {
	/// <summary>
	/// Offset of the UI arrow relative to the clean element's RectTransform.
	/// </summary>
	private readonly UnityEngine.Vector2 arrowPosition = new UnityEngine.Vector2(10, -60);

	/// <summary>
	/// Index passed to GetPrevStep when the hover closes; SKIP_STEP is the index used when the gate
	/// is already unlocked.
	/// </summary>
	private const int ON_CLICK_STEP = 0;
	private const int SKIP_STEP = 1;

	#region SubscribeToCompleteNotification
	protected override void SubscribeToCompleteNotification()
	{
		NotificationCenter.Instance.HoverOpened.Notification += HoverOpened_Notification;
		NotificationCenter.Instance.HoverClosed.Notification += HoverClosed_Notification;

		NotificationCenter.Instance.OnObjectCleaned.Notification += OnObjectCleaned_Notification;

		NotificationCenter.Instance.UnlockDraggableToolClosed.Notification += UnlockDraggableToolClosed_Notification;
		NotificationCenter.Instance.UnlockDraggableToolShowed.Notification += UnlockDraggableToolShowed_Notification;
	}

	/// <summary>
	/// Only guest_house_clean gets extra handling. If the target is a RotatableToUnlock already in
	/// the unlocked state, the in-game cloud coroutine is stopped and the set moves back, returning
	/// before any arrow is drawn. Otherwise, if a hover is already open when the step shows, the
	/// swipe arrow is drawn at once instead of waiting for HoverOpened.
	/// </summary>
	protected override void PostShowStep()
	{
		if (stepInfo.StepTag == StepTag.guest_house_clean)
		{
			RotatableObject ro = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
			if (ro != null && ro is RotatableToUnlock)
			{
				RotatableToUnlock coveredGate = (RotatableToUnlock)ro;
				if (coveredGate.GetObjectState() == RotatableToUnlock.UnlockableObjectState.unlocked)
				{
					TutorialUIController_MBF.Instance.KillInGameCloudCoroutine();
					SkipStep();
					return;
				}
			}

			RotatableToUnlockHover visibleHover = RotatableToUnlockHover.GetActive();
			if (visibleHover != null)
			{
				UpdateDragAnim(true);
			}
		}
	}
	#endregion

	/// <summary>
	/// Moves the set to the step GetPrevStep returns for SKIP_STEP, passing false to SetStep; if
	/// that step is null nothing changes.
	/// </summary>
	private void SkipStep()
	{
		HospitalTutorialStep prev = GetPrevStep(SKIP_STEP);
		if (prev != null)
		{
			set.SetStep(prev, false);
		}
	}

	private void OnObjectCleaned_Notification(RotationNotificationEventArgs eventArgs)
	{
		// The arrow is hidden on every cleaned event, but only a cleaned rotation whose tag equals
		// the camera target advances the set.
		UpdateDragAnim(false);

		if (eventArgs.Rotation.infos.Tag == stepInfo.CameraTargetRotatableObjectTag)
		{
			set.SetNextStep();
		}
	}

	private void UnlockDraggableToolShowed_Notification(BaseNotificationEventArgs eventArgs)
	{
		UpdateDragAnim(false);

		RotatableToUnlockHover visibleHover = RotatableToUnlockHover.GetActive();
		if (visibleHover != null)
		{

		}
	}

	/// <summary>
	/// When the tool closes while the hover is still open and isOverObject is false, the swipe hint
	/// is shown again so the player can retry the drag.
	/// </summary>
	private void UnlockDraggableToolClosed_Notification(RemoveObstacleHoverEventArgs eventArgs)
	{
		RotatableToUnlockHover visibleHover = RotatableToUnlockHover.GetActive();
		if (visibleHover != null && !eventArgs.isOverObject)
		{
			UpdateDragAnim(true);
		}
	}

	/// <summary>
	/// Other hover types are ignored. The drag arrow is hidden, then the set moves to the
	/// ON_CLICK_STEP previous step so the player is led back to tapping the object.
	/// </summary>
	private void HoverClosed_Notification(HoverNotificationEventArgs eventArgs)
	{
		if (eventArgs.HoverType != HoverType.RotatableToUnlockHover)
		{
			return;
		}

		RotatableToUnlockHover visibleHover = RotatableToUnlockHover.GetActive();
		if (visibleHover != null)
		{
			UpdateDragAnim(false);
		}

		HospitalTutorialStep prev = GetPrevStep(ON_CLICK_STEP);
		if (prev != null)
		{
			set.SetStep(prev, false);
		}
	}

	private void HoverOpened_Notification(HoverNotificationEventArgs eventArgs)
	{
		if (eventArgs.HoverType != HoverType.RotatableToUnlockHover)
		{
			return;
		}

		// Hides the in-game pointer on the object before the UI swipe arrow is drawn, so both are
		// not shown together.
		HoverVisibilityChange(true);

		RotatableToUnlockHover visibleHover = RotatableToUnlockHover.GetActive();
		if (visibleHover != null)
		{
			UpdateDragAnim(true);
		}

	}

	/// <summary>
	/// Showing needs both an active hover and a clean element; if either is missing nothing is
	/// drawn and camera input is left as it was. Input is blocked only on the show path; the hide
	/// path does not unblock it, and OnDestroy does that.
	/// </summary>
	private void UpdateDragAnim(bool show)
	{
		if (show)
		{
			RotatableToUnlockHover visibleHover = RotatableToUnlockHover.GetActive();
			if (visibleHover != null)
			{
				RotatableToUnlockHoverElement cleanElement = visibleHover.GetCleanElement();
				if (cleanElement != null)
				{
					TutorialUIController_MBF.Instance.ShowTutorialArrowUI(cleanElement.GetComponent<UnityEngine.RectTransform>(), arrowPosition,
						stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.swipe_down);

					ReferenceHolder.Get().engine.MainCamera.BlockUserInput = true;
				}
			}
		}
		else
		{
			HideUiIndicator();
		}
	}

	/// <summary>
	/// true hides the in-game indicator; false points it at the object found by the camera target
	/// tag.
	/// </summary>
	private void HoverVisibilityChange(bool show)
	{
		if (show)
		{
			HideInGameIndicator();
		}
		else
		{
			RotatableObject ro = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
			TutorialUIController_MBF.Instance.ShowIndictator(ro, TutorialUIController_MBF.HandAnimType.point_down);
		}
	}

	#region OnDestroy
	public override void OnDestroy()
	{
		base.OnDestroy();

		HideInGameIndicator();
		HideUiIndicator();

		NotificationCenter.Instance.HoverOpened.Notification -= HoverOpened_Notification;
		NotificationCenter.Instance.HoverClosed.Notification -= HoverClosed_Notification;

		NotificationCenter.Instance.OnObjectCleaned.Notification -= OnObjectCleaned_Notification;

		NotificationCenter.Instance.UnlockDraggableToolClosed.Notification -= UnlockDraggableToolClosed_Notification;
		NotificationCenter.Instance.UnlockDraggableToolShowed.Notification -= UnlockDraggableToolShowed_Notification;

		// Done last so input blocked by UpdateDragAnim(true) is released when the step is torn
		// down.
		ReferenceHolder.Get().engine.MainCamera.BlockUserInput = false;
	}
	#endregion
}
