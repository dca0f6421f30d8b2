/*
 * Teaches removing an obstacle by dragging a tool out of the remove-obstacle hover. Opening that
 * hover hides the in-game indicator and shows a blinking element with a swipe-down arrow. Showing
 * the draggable tool hides those cues, and releasing it away from the object brings them back. The
 * step advances when the obstacle tagged by the step's camera target is removed, or when the hover
 * closes after one has been seen.
 */
using UnityEngine;
using SimpleUI;
using Hospital;
using MyBeautyFactory;

public class RemoveObstacleStep : BaseTutorialStep
{
	private readonly Vector2 arrowPosition = new Vector2(10f, -60f);
	/// <summary>
	/// Set when a remove-obstacle hover opens and is found active; HoverClosed advances only after
	/// this, so a close before any opening is ignored.
	/// </summary>
	private bool hoverSeen = false;

	public RemoveObstacleStep() : base()
	{
	}

	protected override void SubscribeToCompleteNotification()
	{
		NotificationCenter.Instance.HoverOpened.Notification += HoverOpened_Notification;
		NotificationCenter.Instance.HoverClosed.Notification += HoverClosed_Notification;
        NotificationCenter.Instance.OnObstacleRemoved.Notification += OnObstacleRemoved_Notification;
        NotificationCenter.Instance.RemoveObstacleDraggableToolClosed.Notification += RemoveObstacleDraggableToolClosed_Notification;
        NotificationCenter.Instance.RemoveObstacleDraggableToolShowed.Notification += RemoveObstacleDraggableToolShowed_Notification;
	}

    private void RemoveObstacleDraggableToolShowed_Notification(BaseNotificationEventArgs eventArgs)
    {
        // Hides the arrow and stops the blink while the tool is being dragged.
        UpdateDragAnim(false);
        RemoveObstacleHover hover = RemoveObstacleHover.GetActive();
        if (hover != null)
        {
            hover.BlinkHoverElement(false);
        }
    }

    private void RemoveObstacleDraggableToolClosed_Notification(RemoveObstacleHoverEventArgs eventArgs)
    {
        RemoveObstacleHover hover = RemoveObstacleHover.GetActive();
        // The cues are restored only if the tool was released away from the obstacle.
        if (hover != null && !eventArgs.isOverObject)
        {
            UpdateDragAnim(true);
            hover.BlinkHoverElement(true);
        }
    }

	private void HoverClosed_Notification(HoverNotificationEventArgs eventArgs)
	{
		if (eventArgs.HoverType == HoverType.RemoveObstacle)
		{
            RemoveObstacleHover hover = RemoveObstacleHover.GetActive();
            if (hover != null)
            {
                hover.BlinkHoverElement(false);
                UpdateDragAnim(false);
            }
            // Advances whether or not an active hover was found now, as long as one had been seen
            // earlier.
            if (hoverSeen)
        	set.SetNextStep();
		}
	}

	private void HoverOpened_Notification(HoverNotificationEventArgs eventArgs)
	{
		if (eventArgs.HoverType == HoverType.RemoveObstacle)
		{
			HoverVisibilityChange(true);
			RemoveObstacleHover hover = RemoveObstacleHover.GetActive();
			if (hover != null)
			{
				hover.BlinkHoverElement(true);
                UpdateDragAnim(true);
				// Set only when GetActive returned a hover, not on every open notification.
				hoverSeen = true;
			}
		}
	}

	private void UpdateDragAnim(bool show)
	{
		if (show)
		{
			RemoveObstacleHover hover = RemoveObstacleHover.GetActive();
			if (hover != null)
			{
                RemoveHoverElement removeElement = hover.GetRemoveElement();
                if (removeElement != null)
                {
                    // The arrow offset is fixed, while scale and angle come from the step data; it
                    // uses the swipe-down hand animation.
                    TutorialUIController_MBF.Instance.ShowTutorialArrowUI(removeElement.GetComponent<RectTransform>(),
                                                                          arrowPosition,
                                                                          stepInfo.uiArrowData.scale,
                                                                          stepInfo.uiArrowData.angle,
                                                                          TutorialUIController_MBF.HandAnimType.swipe_down);
                }
			}
		}
		else
		{
			HideUiIndicator();
		}
	}

    private void OnObstacleRemoved_Notification(RotationNotificationEventArgs eventArgs)
    {
        // Any removed obstacle hides the arrow, but only the step's target obstacle advances the
        // step.
        UpdateDragAnim(false);
        if (eventArgs.Rotation.infos.Tag == stepInfo.CameraTargetRotatableObjectTag)
        {
            set.SetNextStep();
        }
    }

    private void HoverVisibilityChange(bool show)
    {
        if (show)
        {
            HideInGameIndicator();
        }
        else
        {
            // The false branch points the hand indicator at the obstacle found by the step's
            // camera target tag.
            RotatableObject obstacle = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
            TutorialUIController_MBF.Instance.ShowIndictator(obstacle, 
                                                             TutorialUIController_MBF.HandAnimType.point_down);
        }
    }

	public override void OnDestroy()
	{
		// Hides both the in-game and UI indicators after base cleanup, then removes all five
		// subscriptions.
		base.OnDestroy();
        HideInGameIndicator();
        HideUiIndicator();

		NotificationCenter.Instance.HoverOpened.Notification -= HoverOpened_Notification;
		NotificationCenter.Instance.HoverClosed.Notification -= HoverClosed_Notification;
        NotificationCenter.Instance.OnObstacleRemoved.Notification -= OnObstacleRemoved_Notification;
        NotificationCenter.Instance.RemoveObstacleDraggableToolClosed.Notification -= RemoveObstacleDraggableToolClosed_Notification;
        NotificationCenter.Instance.RemoveObstacleDraggableToolShowed.Notification -= RemoveObstacleDraggableToolShowed_Notification;
	}
}
