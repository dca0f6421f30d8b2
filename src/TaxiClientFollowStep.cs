/*
 * Plays a scripted taxi arrival. Showing the step blocks the UI and spawns a cab; when the cab
 * drives in, a fake patient is spawned and the camera follows it. Each StartCounting leads to
 * ShowDelayedIndicator, which forms a two-phase sequence: first the cab drives out and the camera
 * pans to a fixed point, then the patient is sent from the end position back to the spawn
 * position. The set advances after two destination-reached notifications.
 */
using Hospital;
using IsoEngine;
using UnityEngine;

public class TaxiClientFollowStep : DelayedArrowTutorialStep {

    Hospital.BaseHospitalRoomPatientAI spawnedFakePatient;
    GameObject cab;

    /// <summary>
    /// Two FakePatientReachedDestiantion notifications are needed before the set advances. The
    /// count is reset to 2 on every subscription.
    /// </summary>
    int notifCounter = 2;

    enum AnimState {
        FollowClient,
        Teleport
    }
    AnimState currentAnimState;

    private Vector2i GetSpawnPos() {
        // Fixed tile that the fake patient is sent to in the Teleport phase.
        return new Vector2i(56, 82);
    }

    protected override void SubscribeToCompleteNotification() {
        notifCounter = 2;
        NotificationCenter.Instance.FakePatientReachedDestiantion.Notification += FakePatientReachedDestiantion_Notification;
        NotificationCenter.Instance.OnCabDriveIn.Notification += OnCabDriveIn_Notification;
    }

    private void OnCabDriveIn_Notification(BaseNotificationEventArgs eventArgs) {
        currentAnimState = AnimState.FollowClient;
        spawnedFakePatient = FakePatientSpawner.spawnPatientForTutorial();
        ReferenceHolder.Get().engine.MainCamera.FollowGameObject(spawnedFakePatient.transform);
        StartCounting();
    }

    /// <summary>
    /// Counts down once per notification and advances the set when the count reaches zero.
    /// </summary>
    private void FakePatientReachedDestiantion_Notification(PatientCardOpenedEventArgs eventArgs) {
        notifCounter--;
        if (notifCounter <= 0) {
            set.SetNextStep();
        }
    }

    protected override void PostShowStep() {
        UIManager.onShowPanel(UiPanel.UIBlocker);
        cab = Object.Instantiate(ResourcesHolder.Get().cabPrefab, ReferenceHolder.Get().MapElements);
    }

    public override void OnDestroy() {
        NotificationCenter.Instance.FakePatientReachedDestiantion.Notification -= FakePatientReachedDestiantion_Notification;
        NotificationCenter.Instance.OnCabDriveIn.Notification -= OnCabDriveIn_Notification;
        base.OnDestroy();
    }

    protected override void ShowDelayedIndicator() {
        // FollowClient switches to Teleport and restarts the count, so this method runs twice
        // during the step.
        switch (currentAnimState) {
            case AnimState.FollowClient:
                if (cab != null) {
                    CabController controller = cab.GetComponentInChildren<CabController>();
                    if (controller != null) {
                        controller.DriveOut();
                    }
                }

                ReferenceHolder.Get().engine.MainCamera.StopFollowing();
                TutorialUIController_MBF.Instance.TargetCameraToPosition(new Vector3(71, 0, 84));
                currentAnimState = AnimState.Teleport;
                StartCounting();
                break;
            case AnimState.Teleport:
                spawnedFakePatient.SetState(new HospitalPatientFakeState(spawnedFakePatient, FakePatientSpawner.getEndPos(), GetSpawnPos(), true));
                break;
        }
    }

    protected override float GetArrowDelay() {
        // The delay is 0.8 before the cab leaves and 1.4 before the patient is moved.
        return currentAnimState == AnimState.FollowClient ? 0.8f : 1.4f;
    }
}
