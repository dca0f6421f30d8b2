/*
 * Asks the player to unpack a specific rotatable object. Showing the step points a hand at the
 * object found by the step's target tag. Starting to unwrap hides that hand, and removing the
 * dummy with the same tag advances the set. For the relax hut unpack step, it also closes the
 * service popup and any active hover when the step shows.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class UnpackRotatableObjectStep : BaseTutorialStep {

    protected override void SubscribeToCompleteNotification() {
        NotificationCenter.Instance.DummyRemoved.Notification += DummyRemoved_Notification;
        NotificationCenter.Instance.StartUnwraping.Notification += StartUnwraping_Notification;
    }

    private void StartUnwraping_Notification(DummyRemovedEventArgs eventArgs) {
        HideInGameIndicator();
    }

    protected override void PostShowStep() {
        RotatableObject o = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag, false);
        TutorialUIController_MBF.Instance.ShowIndictator(o, TutorialUIController_MBF.HandAnimType.point_down);

        DoAdditionalStuffOnInit();
    }

    private void DoAdditionalStuffOnInit() {
        StepTag stepTag = stepInfo.StepTag;

        switch (stepTag) {
            case StepTag.relax_hut_unpack:
                // Exit is called only when the popup is both active and on the UI stack. A closed
                // popup is left alone.
                ServiceHoverInitializer serviceHoverInitializer = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
                if (serviceHoverInitializer.gameObject.activeSelf && UIManager.isPanelOnStack(UiPanel.ServicePopup)) {
                    serviceHoverInitializer.Exit();
                }
                // Any open hover is closed as well, regardless of its type.
                if (UIController.get.ActiveHover != null) {
                    UIController.get.CloseActiveHover(false);
                }
                break;
        }
    }

    private void DummyRemoved_Notification(DummyRemovedEventArgs eventArgs) {
        if (eventArgs.Obj.Tag == stepInfo.CameraTargetRotatableObjectTag) {
            // Unsubscribes before advancing, so a second matching notification cannot advance the
            // set again. Removing the handler again in OnDestroy does nothing further.
            NotificationCenter.Instance.DummyRemoved.Notification -= DummyRemoved_Notification;

            set.SetNextStep();
        }
    }

    public override void OnDestroy() {
        base.OnDestroy();
        HideInGameIndicator();
        NotificationCenter.Instance.DummyRemoved.Notification -= DummyRemoved_Notification;
        NotificationCenter.Instance.StartUnwraping.Notification -= StartUnwraping_Notification;
    }
}
