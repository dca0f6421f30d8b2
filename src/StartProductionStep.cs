/*
 * Waits for the player to start producing the medicine parsed from stepInfo.TargetMachineTag.
 * While the production popup is showing, a swiping hand sits on that medicine's element and the
 * element blinks. When the popup closes, both stop and a pointing hand marks the machine on the
 * map. The swiping hand is hidden while a draggable miniature is shown and returns when it closes.
 * The step advances when a MedicineProductionStarted notification names the same medicine.
 */
using UnityEngine;
using MyBeautyFactory;
using Hospital;
using System;

public class StartProductionStep : BaseTutorialStep {
    MedicineRef med;
    /// <summary>
    /// Offset of the swiping hand from the medicine element's RectTransform; its scale and angle
    /// come from stepInfo.uiArrowData.
    /// </summary>
    private readonly Vector2 arrowPosition = new Vector2(10f, -60f);

    protected override void SubscribeToCompleteNotification () {
        med = MedicineRef.Parse(stepInfo.TargetMachineTag);
        // An open popup gets the drag hint and blinking; a closed one leaves the arrow on the
        // machine, as when the popup closes.
        if (UIManager.isPanelOnStack(UiPanel.ProductionPopup)) {
            ShowDragAnim ();
            StartBlinkMedicine ();
            HideArrow ();
        } else {
            ShowArrow ();
        }
        NotificationCenter.Instance.MedicineProductionStarted.Notification += MedicineProductionStarted_Notification;
        UIComponent.OnShowed += UIComponent_OnShowed;
        UIComponent.OnClosed += UIComponent_OnClosed;
        NotificationCenter.Instance.DraggableMiniatureShowed.Notification += DraggableMiniatureShowed_Notification;
        NotificationCenter.Instance.DraggableMiniatureClosed.Notification += DraggableMiniatureClosed_Notification;
    }

    private void DraggableMiniatureClosed_Notification (BaseNotificationEventArgs eventArgs) {
        // Brings the swipe hint back after a drag miniature closes.
        ShowDragAnim ();
    }

    private void DraggableMiniatureShowed_Notification (BaseNotificationEventArgs eventArgs) {
        // Hides the swipe hint while a draggable miniature is shown.
        HideDragAnim ();
    }

    private void UIComponent_OnClosed (UiPanel panel) {
        if (panel == UiPanel.ProductionPopup) {
            HideDragAnim ();
            StopBlinkMedicine ();
            ShowArrow ();
        }
    }

    private void UIComponent_OnShowed (UiPanel panel) {
        if (panel == UiPanel.ProductionPopup) {
            ShowDragAnim ();
            StartBlinkMedicine ();
            HideArrow ();
        }
    }

    private void MedicineProductionStarted_Notification (BluePotionsCollectedEventArgs eventArgs) {
        // A null medicine on either side, or production of any other medicine, leaves the step
        // waiting.
        if (med == null || eventArgs.medicine == null) return;
        if (med.Equals(eventArgs.medicine)){
            set.SetNextStep ();
        }
    }

    private void ShowDragAnim () {
        ProductionInitializer productionInitializer = UIManager.onGetPanelReference(UiPanel.ProductionPopup).GetComponent<ProductionInitializer> ();
        GameObject medicineElement = productionInitializer.GetMedicineElementGO (med);
        // No hint is shown when the popup has no element for med.
        if (medicineElement != null) {
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI (medicineElement.GetComponent<RectTransform> (), arrowPosition, stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.swipe_diagonal, -1);
        }
    }

    private void HideDragAnim () {
        HideUiIndicator ();
    }

    private void StartBlinkMedicine () {
        ProductionInitializer productionInitializer = UIManager.onGetPanelReference(UiPanel.ProductionPopup).GetComponent<ProductionInitializer> ();
        productionInitializer.BlinkMedicine (true, med);
    }

    private void StopBlinkMedicine () {
        ProductionInitializer productionInitializer = UIManager.onGetPanelReference(UiPanel.ProductionPopup).GetComponent<ProductionInitializer> ();
        // Passes false with null, so blinking is stopped without naming a medicine.
        productionInitializer.BlinkMedicine (false, null);
    }

    private void ShowArrow () {
        RotatableObject rObj = HospitalAreasMapController.Map.FindRotatableObject (stepInfo.CameraTargetRotatableObjectTag, false);
        TutorialUIController_MBF.Instance.ShowIndictator (rObj, TutorialUIController_MBF.HandAnimType.point_down);
    }

    private void HideArrow () {
        HideInGameIndicator ();
    }

    /// <summary>
    /// Clears every hint the step can show (swipe, blink and map hand), then removes all five
    /// listeners before the base teardown.
    /// </summary>
    public override void OnDestroy () {
        HideDragAnim ();
        StopBlinkMedicine ();
        HideArrow ();
        NotificationCenter.Instance.MedicineProductionStarted.Notification -= MedicineProductionStarted_Notification;
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnClosed -= UIComponent_OnClosed;
        NotificationCenter.Instance.DraggableMiniatureShowed.Notification -= DraggableMiniatureShowed_Notification;
        NotificationCenter.Instance.DraggableMiniatureClosed.Notification -= DraggableMiniatureClosed_Notification;
        base.OnDestroy ();
    }
}
