/*
 * Guides the player to plant flora in one specific production machine. The machine is found by the
 * step's camera target tag and position. The step advances when a building starts at that
 * machine's position with its tag, or with "LemonTree" on the start_tree_grow step. While the
 * flora production hover is open, a swipe-down UI arrow over the active hover element replaces the
 * in-world pointer on the machine. Closing the hover restores the pointer. Dragging flora hides
 * the swipe arrow, and closing the draggable flora shows it again.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SeedFloraStep : BaseTutorialStep
{
    private Hospital.RotatableObject rotatable;
    private readonly Vector2 arrowPosition = new Vector2(10, -60);

    public SeedFloraStep()
    {
    }

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.HoverOpened.Notification += this.HoverOpened_Notification;
        NotificationCenter.Instance.HoverClosed.Notification += this.HoverClosed_Notification;
        NotificationCenter.Instance.DraggableFloraClosed.Notification += this.DraggableFloraClosed_Notification;
        NotificationCenter.Instance.DraggableFloraShowed.Notification += this.DraggableFloraShowed_Notification;
        NotificationCenter.Instance.StartBuilding.Notification += this.StartBuilding_Notification;
        // Resolved after subscribing; if no machine matches, rotatable stays null and
        // StartBuilding_Notification can never advance the step.
        rotatable = GetRotatable();
    }

    private void StartBuilding_Notification(FinishedBuildingEventArgs eventArgs)
    {
        if (rotatable != null)
        {
            // On start_tree_grow the tag check also accepts "LemonTree", but the position must
            // still equal the target machine's.
            if (eventArgs.Obj.Tag == rotatable.Tag || (stepInfo.StepTag == StepTag.start_tree_grow && eventArgs.Obj.Tag == "LemonTree"))
            {
                if (eventArgs.Obj.position == rotatable.position)
                {
                    set.SetNextStep();
                }
            }
        }
    }

    private Hospital.RotatableObject GetRotatable()
    {
        // Returns the first machine whose tag and position both match the step data, or null.
        List<Hospital.FloraProductionMachine> flaraProducts = GameObject.FindObjectsOfType<Hospital.FloraProductionMachine>().ToList();

        foreach (Hospital.FloraProductionMachine item in flaraProducts)
        {
            if (item.Tag == stepInfo.CameraTargetRotatableObjectTag && item.position == stepInfo.RotatablePosition)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Showing needs a found machine. Hiding always clears the in-game indicator, even when
    /// rotatable is null.
    /// </summary>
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

    private void DraggableFloraShowed_Notification(BaseNotificationEventArgs eventArgs)
    {
        this.ShowDragAnim(false);
    }

    private void DraggableFloraClosed_Notification(BaseNotificationEventArgs eventArgs)
    {
        this.ShowDragAnim(true);
    }

    private void HoverClosed_Notification(HoverNotificationEventArgs eventArgs)
    {
        // Only the flora production hover matters; other hover types leave the hints unchanged.
        if (eventArgs.HoverType == SimpleUI.HoverType.FloraProductionHover)
        {
            this.ShowDragAnim(false);
            this.ShowArrowOnRotatable(true);

            // An in-game popup step hides its popup when the hover closes. The popup is not shown
            // again when the hover reopens; only the guides are.
            if (stepInfo.StepInfoType == StepInfoType.InGamePopup)
            {
                TutorialUIController_MBF.Instance.HideInGamePopup();
            }
        }
    }

    private void HoverOpened_Notification(HoverNotificationEventArgs eventArgs)
    {
        if (eventArgs.HoverType == SimpleUI.HoverType.FloraProductionHover)
        {
            this.ShowDragAnim(true);
            this.ShowArrowOnRotatable(false);
            TutorialUIController_MBF.Instance.ShowGuidesInformation(this.stepInfo);
        }
    }

    /// <summary>
    /// Show needs an active flora hover with an active element; otherwise nothing is shown. Hide
    /// clears the UI indicator.
    /// </summary>
    private void ShowDragAnim(bool show)
    {
        if (show)
        {
            Hospital.FloraProductionHoverNew activeFloraProductionHover = Hospital.FloraProductionHoverNew.GetActive();
            if (activeFloraProductionHover != null)
            {
                GameObject activeElement = activeFloraProductionHover.GetActiveHoverElement();
                if (activeElement != null)
                {
                    TutorialUIController_MBF.Instance.ShowTutorialArrowUI(activeElement.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.swipe_down);
                }
            }
        }
        else
        {
            HideUiIndicator();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        NotificationCenter.Instance.HoverOpened.Notification -= this.HoverOpened_Notification;
        NotificationCenter.Instance.HoverClosed.Notification -= this.HoverClosed_Notification;
        NotificationCenter.Instance.DraggableFloraClosed.Notification -= this.DraggableFloraClosed_Notification;
        NotificationCenter.Instance.DraggableFloraShowed.Notification -= this.DraggableFloraShowed_Notification;
        NotificationCenter.Instance.StartBuilding.Notification -= this.StartBuilding_Notification;

        // Both hints are cleared after unsubscribing, so no handler can re-show them during
        // teardown.
        this.ShowDragAnim(false);
        this.ShowArrowOnRotatable(false);
    }
}
