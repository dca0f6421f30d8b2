/*
 * Level-gated step. The required level is read by parsing the step info's TargetMachineTag as an
 * integer. If the player already has that level and the level-up screen is closed, the set
 * advances at once. Otherwise the step waits for a level-reached notification at or above that
 * level, while building the decoration with the step's target tag marks its condition fulfilled.
 */
using Hospital;
using MyBeautyFactory;

public class UnpackRotatableObjectWithKillLevelConditionStep : BaseTutorialStep {
    int requiredLevel;
    protected override void SubscribeToCompleteNotification() {
    }
    protected override void SubscribeToConditionNotification() {
        // int.Parse throws a FormatException when the tag is not an integer.
        requiredLevel = int.Parse(stepInfo.TargetMachineTag);

        LevelUpScreenController ctrl = UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponent<LevelUpScreenController>();
        // Example: the required level is 6 and the player is level 7, but the level-up screen is
        // open, so the step subscribes and waits instead of advancing.
        if (GameState.Get().actualLevel >= requiredLevel && !ctrl.gameObject.activeSelf) {
            set.SetNextStep();
        } else {
            NotificationCenter.Instance.DecoBuilded.Notification += DummyRemoved_Notification;
            NotificationCenter.Instance.LevelReached.Notification += LevelReachedAndClosed_Notification;
        }
    }

    private void DummyRemoved_Notification(DummyRemovedEventArgs eventArgs) {
        if (eventArgs.Obj.Tag == stepInfo.CameraTargetRotatableObjectTag) {
            SetConditionFulified();
        }
    }

    private void LevelReachedAndClosed_Notification(LevelReachedAndClosedEventArgs eventArgs) {
        // The required level or any higher one counts; lower levels are ignored.
        if (eventArgs.level < requiredLevel) {
            return;
        }
        NotificationCenter.Instance.LevelReached.Notification -= LevelReachedAndClosed_Notification;
        set.SetNextStep();
    }

    public override void OnDestroy() {
        NotificationCenter.Instance.DecoBuilded.Notification -= DummyRemoved_Notification;
        NotificationCenter.Instance.LevelReached.Notification -= LevelReachedAndClosed_Notification;
        base.OnDestroy();
    }

    protected override bool HasCondition() {
        return true;
    }

}
