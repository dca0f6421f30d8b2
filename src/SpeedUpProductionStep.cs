/*
 * Waits for the player to speed up production of the medicine parsed from
 * stepInfo.TargetMachineTag. While the production popup is showing, its speed-up button blinks and
 * bounces. When the popup closes the button stops and the on-map hand points at the machine
 * instead; reopening swaps them back. Once production of that medicine ends, the popup is exited
 * and the step advances.
 */
using UnityEngine;
using MyBeautyFactory;
using Hospital;
using System;

public class SpeedUpProductionStep : BaseTutorialStep {
    MedicineRef med;
    private readonly Vector2 arrowPosition = new Vector2(-125f, -10f);

    protected override void SubscribeToCompleteNotification () {
        med = MedicineRef.Parse(stepInfo.TargetMachineTag);
        // Starts in the popup-open state: the button blinks and the hand is hidden.
        BlinkSpeedUpButton (true);
        HideArrow ();
        NotificationCenter.Instance.ProductionEnded.Notification += ProductionEnded_Notification;
        UIComponent.OnShowed += UIComponent_OnShowed;
        UIComponent.OnClosed += UIComponent_OnClosed;
    }

    private void UIComponent_OnClosed (UiPanel panel) {
        if (panel == UiPanel.ProductionPopup) {
            BlinkSpeedUpButton (false);
            ShowArrow ();
        }
    }

    private void UIComponent_OnShowed (UiPanel panel) {
        if (panel == UiPanel.ProductionPopup) {
            BlinkSpeedUpButton (true);
            HideArrow ();
        }
    }

    private void ProductionEnded_Notification (BluePotionsCollectedEventArgs eventArgs) {
        // A null parse result or notification medicine is ignored, and other medicines leave the
        // step waiting.
        if (med == null || eventArgs.medicine == null) return;
        if (med.Equals(eventArgs.medicine)){
            ProductionInitializer productionInitializer = UIManager.onGetPanelReference(UiPanel.ProductionPopup).GetComponent<ProductionInitializer> ();
            productionInitializer.Exit ();

            set.SetNextStep ();
        }
    }

    /// <summary>
    /// Does nothing if the popup object has no ProductionScreenUI or its in-production controller
    /// has no speed-up button.
    /// </summary>
    private void BlinkSpeedUpButton (bool blink) {
        ProductionScreenUI productionScreenUI = UIManager.onGetPanelReference(UiPanel.ProductionPopup).GetComponent<ProductionScreenUI> ();
        if (productionScreenUI == null) return;
        ButtonUI2 speedupButton = productionScreenUI.inProductionController.GetSpeedUpButton ();
        if (speedupButton == null) return;
        speedupButton.SetBlinking (blink);
        speedupButton.SetBouncing (blink);
    }

    private void ShowArrow () {
        RotatableObject rObj = HospitalAreasMapController.Map.FindRotatableObject (stepInfo.CameraTargetRotatableObjectTag, false);
        TutorialUIController_MBF.Instance.ShowIndictator (rObj, TutorialUIController_MBF.HandAnimType.point_down);
    }

    private void HideArrow(){
        HideInGameIndicator ();
    }

    /// <summary>
    /// Stops the blinking and hides the hand before unsubscribing and running the base teardown.
    /// </summary>
    public override void OnDestroy () {
        BlinkSpeedUpButton (false);
        HideArrow ();
        NotificationCenter.Instance.ProductionEnded.Notification -= ProductionEnded_Notification;
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnClosed -= UIComponent_OnClosed;
        base.OnDestroy ();
    }
}
