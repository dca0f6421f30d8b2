/*
 * Waits for the player to finish building the machine tagged stepInfo.TargetMachineTag, and
 * advances at once if it is already waiting for the user or working. PostShowStep places the
 * on-map indicator. In a linear set with no building hover open, it also opens the building by
 * clicking it. Building hover notifications then hide the indicator while a hover is open and
 * restore it on close. The relax_hut_speed_up tag never shows the indicator.
 */
using Hospital;

public class SpeedUpBuildStep : BaseTutorialStep {

    protected override void SubscribeToCompleteNotification ()
    {

        if (IsCompleteConditionFulfilled ()) {
            set.SetNextStep ();
            return;
        }

        NotificationCenter.Instance.HoverOpened.Notification += HoverOpened_Notification;
        NotificationCenter.Instance.HoverClosed.Notification += HoverClosed_Notification;
        NotificationCenter.Instance.FinishedBuilding.Notification += FinishedBuilding_Notification;
    }

    private bool IsCompleteConditionFulfilled()
    {
        // The build counts as done only when the machine exists and is waitingForUser or working;
        // a missing machine or any other state gives false.
        RotatableObject rObj = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.TargetMachineTag, false);
        if (rObj == null)
        {
            // rotatable object not found
            return false;
        }

        // check rotatable object state
        return rObj.state == RotatableObject.State.waitingForUser || rObj.state == RotatableObject.State.working;
    }

    private void FinishedBuilding_Notification (FinishedBuildingEventArgs eventArgs) {
        // A finished building other than the target is ignored.
        if (eventArgs.Obj.Tag == stepInfo.TargetMachineTag) {
            set.SetNextStep ();
        }
    }

    protected override void PostShowStep ()
    {
        UpdateIndicators ();
        // Auto-clicks only in a LinearTutorialSet, only when no building hover is active, and only
        // while the machine is still in the building state.
        if(set as LinearTutorialSet != null && (SimpleUI.BuildingHover.GetActive() == null || !SimpleUI.BuildingHover.GetActive().gameObject.activeSelf))
        {
            if (stepInfo != null && stepInfo.StepTag == StepTag.relax_hut_speed_up) {
                return;
            }
            //Automatically click the building
            RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.TargetMachineTag, false);
            if(rotatableObject != null && rotatableObject.state == RotatableObject.State.building)
            {
                rotatableObject.ClickBuilding();
            }
        }
    }

    private void HoverClosed_Notification (HoverNotificationEventArgs eventArgs) {
        UpdateIndicatorsIfBuildingHover (eventArgs, false);
    }

    private void HoverOpened_Notification (HoverNotificationEventArgs eventArgs) {
        UpdateIndicatorsIfBuildingHover (eventArgs, true);
    }

    private void UpdateIndicatorsIfBuildingHover (HoverNotificationEventArgs eventArgs, bool IsHoverActive) {

        if (eventArgs.HoverType == RotatableObject.HoverType.Building) {
            UpdateIndicators (false, IsHoverActive, false);
        }
    }

    /// <summary>
    /// With CheckHover true, the hover state is read from SimpleUI; the hover handlers pass it in
    /// instead.
    /// </summary>
    private void UpdateIndicators (bool CheckHover = true, bool IsHoverActive = false, bool firstTime = true) {
        if(stepInfo != null && stepInfo.StepTag == StepTag.relax_hut_speed_up)
        {
            HideInGameIndicator ();
            return;
        }
        if (CheckHover) {
            IsHoverActive = SimpleUI.BuildingHover.GetActive () != null && SimpleUI.BuildingHover.GetActive ().gameObject.activeSelf;
        }
        
        // don't show indicators if hover is active
        if (IsHoverActive)
        {
            HideInGameIndicator ();
        }
        // show indicator on rotatable machine
        else if(set as LinearTutorialSet != null || set as QuestTutorialSet != null && firstTime) {
            TutorialUIController_MBF.Instance.ShowIndictator (HospitalAreasMapController.Map.FindRotatableObject (stepInfo.TargetMachineTag, false), TutorialUIController_MBF.HandAnimType.point_down);
        }
    }

    /// <summary>
    /// Hides the indicator and removes the three hover and building listeners.
    /// </summary>
    public override void OnDestroy ()
    {
        base.OnDestroy ();
        HideInGameIndicator ();
        NotificationCenter.Instance.HoverOpened.Notification -= HoverOpened_Notification;
        NotificationCenter.Instance.HoverClosed.Notification -= HoverClosed_Notification;
        NotificationCenter.Instance.FinishedBuilding.Notification -= FinishedBuilding_Notification;
    }
}
