/*
 * Points a hand indicator near the orchard area after a delay of 1, which starts as soon as the
 * step subscribes. The set advances when an orchard patch unit is unlocked, and destroying the
 * step removes the handler and the indicator.
 */
using MyBeautyFactory;
using UnityEngine;

public class UnlockOrchardStep : DelayedArrowTutorialStep {
    protected override void SubscribeToCompleteNotification() {
        NotificationCenter.Instance.OrchardPatchUnitUnlocked.Notification += OrchardPatchUnitUnlocked_Notification;
        StartCounting();
    }

    private void OrchardPatchUnitUnlocked_Notification(BaseNotificationEventArgs eventArgs) {
        set.SetNextStep();
    }
    
    public override void OnDestroy() {
        base.OnDestroy();
        NotificationCenter.Instance.OrchardPatchUnitUnlocked.Notification -= OrchardPatchUnitUnlocked_Notification;
        ShowArrowOnArea(false);
    }

    protected override float GetArrowDelay() {
        return 1f;
    }

    protected override void ShowDelayedIndicator() {
        ShowArrowOnArea(true);
    }

    void ShowArrowOnArea(bool show) {
        if (show) {
            // The hand sits at the step's camera target offset by (-2.5, 0, -3).
            TutorialUIController_MBF.Instance.ShowIndicator(stepInfo.CameraTargetVectorPosition - new Vector3(2.5f, 0, 3), TutorialUIController_MBF.HandAnimType.point_down);
        } else {
            HideInGameIndicator();
        }
    }
}
