/*
 * Guides the player to speed up a patient's treatment from the service popup of the room tagged
 * stepInfo.CameraTargetRotatableObjectTag. In the condition phase, the condition is met at once if
 * the service popup is already active, or else on the first showing of a DiagRoomType.Massage
 * room. Once the condition is met, a later massage-type showing, or a diagnosis ending while one
 * is open, starts the countdown. ShowDelayedIndicator then points at the speed-up button, or skips
 * the step when there is nothing to speed up. Opening and closing the popup swap a hand on the
 * room for popup-side hints. Coins and experience spawned on the room while the popup is active
 * are collected straight away.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class SpeedUpAllTreatmentsStep : DelayedArrowTutorialStep {

    /// <summary>
    /// Offset of the hand arrow from the speed-up button's RectTransform; ShowArrownOnSpeeUpButton
    /// passes it with a fixed -90 rotation.
    /// </summary>
    private readonly Vector2 arrowPosition = new Vector2(122,-58.5f);

    protected override void SubscribeToCompleteNotification ()
    {
        // These four stay subscribed for the life of the step and are removed in OnDestroy; each
        // handler filters for the service popup, the target room or a massage-type hover itself.
        UIComponent.OnClosed += UIComponent_OnClosed;
        UIComponent.OnClose += UIComponent_OnClose;
        NotificationCenter.Instance.DiagnoseEneded.Notification += DiagnoseEneded_Notification;
        NotificationCenter.Instance.CollectableSpawned.Notification += CollectableSpawned_Notification;
    }

    /// <summary>
    /// Acts only on coin and experience spawns on the target room made while the service popup is
    /// active; it then collects every coin and experience collectable on that room, not just the
    /// one spawned.
    /// </summary>
    private void CollectableSpawned_Notification (CollectableSpawnedEventArgs eventArgs)
    {
        // if spawn is not exp or collectable then return
        if (eventArgs.collectable.data.collectableType != CollectableData.CollectableType.Coin &&
            eventArgs.collectable.data.collectableType != CollectableData.CollectableType.Exp) return;
        // return if the object is not in camera target
        if (eventArgs.rObj.Tag != stepInfo.CameraTargetRotatableObjectTag) return;
        // get sercice hover UI
        ServiceHoverUI serviceHoverUI = UIManager.onGetPanelReference (UiPanel.ServicePopup).GetComponent<ServiceHoverUI> ();
        if (serviceHoverUI.gameObject.activeSelf == false) return;
        // get rotatable object
        RotatableObject rObj = HospitalAreasMapController.Map.FindRotatableObject (stepInfo.CameraTargetRotatableObjectTag, false);
        // A null result means no object carries the tag, and collecting is skipped.
        if (rObj != null) {
            rObj.CollectAllCollectableOfType (CollectableData.CollectableType.Coin, true);
            rObj.CollectAllCollectableOfType (CollectableData.CollectableType.Exp, true);
        }
    }

    /// <summary>
    /// For the service popup, removes the popup-side hints (the in-game popup and the UI arrow);
    /// the hand on the room comes back separately from OnClosed.
    /// </summary>
    void UIComponent_OnClose (UiPanel panel) {
        if (panel == UiPanel.ServicePopup)
        {
            TutorialUIController_MBF.Instance.HideInGamePopup ();
            HideUiIndicator();
        }
    }

    private void UIComponent_OnClosed (UiPanel panel) {
        if (panel == UiPanel.ServicePopup)
        {
            ShowIndicatorOnRotatableObject ();
        }
    }

    /// <summary>
    /// A finished diagnosis while a massage-type popup is open starts the countdown directly,
    /// without waiting for OnShowed.
    /// </summary>
    private void DiagnoseEneded_Notification (PatientCardOpenedEventArgs eventArgs) {
        if (IsSpecificServiceHoverOpened (DiagRoomType.Massage)) {
            PostShowStep ();
        }
    }

    protected override void SubscribeToConditionNotification ()
    {

        // Clears coins and experience already lying on the target room before the step waits.
        RotatableObject rObj = HospitalAreasMapController.Map.FindRotatableObject (stepInfo.CameraTargetRotatableObjectTag, false);
        if (rObj != null) {
            rObj.CollectAllCollectableOfType (CollectableData.CollectableType.Coin, true);
            rObj.CollectAllCollectableOfType (CollectableData.CollectableType.Exp, true);
        }

        UIComponent.OnShow += UIComponent_OnShow;
        GameObject serviceHover = UIManager.onGetPanelReference(UiPanel.ServicePopup);
        ServiceHoverInitializer serviceHoverInitializer = serviceHover.GetComponent<ServiceHoverInitializer> ();
        // A popup that is already active meets the condition at once; otherwise OnShowed sets it
        // on the first massage-type showing.
        if (serviceHoverInitializer.gameObject.activeSelf) {
            SetConditionFulified ();
        }
        UIComponent.OnShowed += UIComponent_OnShowed;
    }

    /// <summary>
    /// While the service popup is showing, the hand on the room is hidden.
    /// </summary>
    void UIComponent_OnShow (UiPanel panel) {
        if(panel == UiPanel.ServicePopup)
        {
            HideInGameIndicator ();
        }
    }

        void UIComponent_OnShowed (UiPanel panel) {
        // With the condition unmet, a massage-type showing only sets it; any later showing starts
        // the countdown and shows the guide text. Example: the popup is already open when the
        // condition phase begins, so the condition is set there and the next massage showing goes
        // straight to PostShowStep.
        if (panel == UiPanel.ServicePopup && IsSpecificServiceHoverOpened (DiagRoomType.Massage)) {
            if (ConditionFulified) {
                PostShowStep ();
                TutorialUIController_MBF.Instance.ShowGuidesInformation(stepInfo);
            } else {
                SetConditionFulified ();
            }
        }
    }

    /// <summary>
    /// True only when the popup is active, its current room exists and that room has the requested
    /// type; GetCurrentRoom is called once for the null check and again for the type.
    /// </summary>
    private bool IsSpecificServiceHoverOpened (DiagRoomType diagRoomType) {
        GameObject serviceHover = UIManager.onGetPanelReference(UiPanel.ServicePopup);
        ServiceHoverInitializer serviceHoverInitializer = serviceHover.GetComponent<ServiceHoverInitializer> ();
        if (serviceHoverInitializer.gameObject.activeSelf && serviceHoverInitializer.GetCurrentRoom () != null && serviceHoverInitializer.GetCurrentRoom ().RoomType == diagRoomType) {
            return true;
        }
        return false;
    }

    protected override float GetArrowDelay ()
    {
        return 0.1f;
    }

    /// <summary>
    /// Only starts the countdown, whose length GetArrowDelay gives as 0.1 s.
    /// </summary>
    protected override void PostShowStep ()
    {
        StartCounting ();
    }

    protected override bool HasCondition ()
    {
        return true;
    }

    /// <summary>
    /// Removes all six handlers added by the two subscribe methods and hides both the in-game and
    /// the UI indicator.
    /// </summary>
    public override void OnDestroy ()
    {
        base.OnDestroy ();
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnShow -= UIComponent_OnShow;
        UIComponent.OnClosed -= UIComponent_OnClosed;
        NotificationCenter.Instance.DiagnoseEneded.Notification -= DiagnoseEneded_Notification;
        UIComponent.OnClose -= UIComponent_OnClose;
        NotificationCenter.Instance.CollectableSpawned.Notification -= CollectableSpawned_Notification;
        HideInGameIndicator ();
        HideUiIndicator ();
    }

    private void ShowArrownOnSpeeUpButton () {
        ButtonUI2 speedupButton = GetSpeedUpButton ();
        if(speedupButton != null)
        {
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI (speedupButton.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, -90, TutorialUIController_MBF.HandAnimType.point_down, -1);        
        }
    }

    /// <summary>
    /// Points the on-map hand at the target room; OnClosed calls it once the service popup has
    /// closed.
    /// </summary>
    private void ShowIndicatorOnRotatableObject () {
        RotatableObject rObj = HospitalAreasMapController.Map.FindRotatableObject (stepInfo.CameraTargetRotatableObjectTag, false);
        TutorialUIController_MBF.Instance.ShowIndictator (rObj, TutorialUIController_MBF.HandAnimType.point_down);
    }

    /// <summary>
    /// Reads the button through the popup's customer panel controller; the result can be null,
    /// which both callers check.
    /// </summary>
    private ButtonUI2 GetSpeedUpButton () {

        GameObject serviceHover = UIManager.onGetPanelReference(UiPanel.ServicePopup);
        ServiceHoverUI serviceHoverInitializer = serviceHover.GetComponent<ServiceHoverUI> ();
        return serviceHoverInitializer.GetCustomerPanelController ().GetSpeedupButton ();
    }

    private ServiceCustomerPortraitController GetCustomerPortrait(){
        GameObject serviceHover = UIManager.onGetPanelReference(UiPanel.ServicePopup);
        ServiceHoverUI serviceHoverInitializer = serviceHover.GetComponent<ServiceHoverUI> ();
        return serviceHoverInitializer.GetCustomerPanelController ().GetCustomerPortrait ();
    }

    protected override void ShowDelayedIndicator ()
    {
        ButtonUI2 speedUpButton = GetSpeedUpButton ();
        ServiceCustomerPortraitData data = GetCustomerPortrait().data;
        // Skips the step instead of pointing when there is nothing to speed up: no button, an
        // inactive button, no portrait data, or a customer of an EasyWave wave.
        if (speedUpButton == null || speedUpButton.gameObject.activeSelf == false || data == null || data.customerInfo.GetClientWaveType() == ClientWaveType.EasyWave) {
            set.SetNextStep ();
            return;
        }
        ShowArrownOnSpeeUpButton ();
    }
}
