/*
 * Walks the player through collecting the rewards from every working diagnostic room that has
 * collectables. After the arrow delay, ShowDelayedIndicator builds the room list, aims the camera
 * at the first remaining room and starts listening for collected collectables. Each collection
 * removes the matching room by tag and re-aims the camera, and the step advances once the list is
 * empty.
 */
using Hospital.Story;
using System.Collections.Generic;
using Hospital;
using MyBeautyFactory;

public class CollectAllRewardsFromTreatmentsStep : DelayedArrowTutorialStep
{
    /// <summary>
    /// Rooms still waiting to be collected; the list is rebuilt on each ShowDelayedIndicator call
    /// and shrinks by tag match.
    /// </summary>
    List<DiagnosticRoom> treatmentRooms = new List<DiagnosticRoom>();

    protected override void SubscribeToCompleteNotification()
    {
        StartCounting();
    }

    void CollectableCollected_Notification(CollectableCollectedEventArgs eventArgs)
    {
        DiagnosticRoom diagnosticRoomToRemove = null;
        if (eventArgs.rObj != null) {
            // Only the first room with a matching tag is removed; a collection from any other
            // object leaves the list unchanged but still re-aims the camera.
            foreach (DiagnosticRoom d in treatmentRooms) {
                if (d.Tag.Equals(eventArgs.rObj.Tag)) {
                    diagnosticRoomToRemove = d;
                    break;
                }
            }
        }

        if (diagnosticRoomToRemove != null) {
            treatmentRooms.Remove(diagnosticRoomToRemove);
        }

        CheckStepCompleted();
    }

    void Initialize() 
    {
        StoryNotificationCenter.Instance.story.InvokeUpdate(); //when new room opened needed for show coins on treatment
        treatmentRooms.Clear();
        DiagnosticRoom[] rObjs = UnityEngine.Object.FindObjectsOfType<DiagnosticRoom>();
        for (int i = 0; i < rObjs.Length; i++) {
            // A room qualifies only if it is working and has at least one collectable; for
            // example, a working room with an empty collectables list is skipped.
            if (rObjs[i].state == RotatableObject.State.working && rObjs[i].collectables != null && rObjs[i].collectables.Count > 0) {
                treatmentRooms.Add(rObjs[i]);
            }
        }
    }

    void CheckStepCompleted()
    {
        if (treatmentRooms.Count > 0) {
            TutorialUIController_MBF.Instance.TargetCamera(treatmentRooms[0], stepInfo);
        } else {
            set.SetNextStep();
            StoryNotificationCenter.Instance.story.InvokeUpdate(); //when new room opened needed for show coins on treatment
        }
    }

    public override void OnDestroy()
    {
        NotificationCenter.Instance.CollectableCollected.Notification -= CollectableCollected_Notification;
        base.OnDestroy();
    }

    protected override void ShowDelayedIndicator()
    {
        // The list is built before the first check, so with no qualifying rooms the step advances
        // right away.
        Initialize();
        CheckStepCompleted();
        NotificationCenter.Instance.CollectableCollected.Notification += CollectableCollected_Notification;
    }

    protected override float GetArrowDelay()
    {
        return 0.1f;
    }
}
