/*
 * Waits for any collectable to be collected and then advances the tutorial. A hand appears over
 * the target rotatable object once the delay counted by the base class runs out. For the
 * first-client reward step it also blocks rotatable clicks and hides that object's coin on show.
 * Both are undone once the info popup appears.
 */
using Hospital;
using System;
using UnityEngine;

public class CollectTreatmentRewardStep : DelayedArrowTutorialStep
{
    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.CollectableCollected.Notification += new NotificationCenter.Notifier<CollectableCollectedEventArgs>.EventHandler(CollectableCollected_Notification);
        TutorialUIController_MBF.Instance.OnInfoPopupShow += Instance_OnInfoPopupShow;
    }

    /// <summary>
    /// Any collectable ends the step; the event arguments are not checked.
    /// </summary>
    private void CollectableCollected_Notification(CollectableCollectedEventArgs eventArgs)
    {
        set.SetNextStep();
    }

    protected override void PostShowStep()
    {
        // An open service popup is closed first so it does not stay over the object the hand will
        // point at.
        MyBeautyFactory.ServiceHoverInitializer serviceHover = UIManager.onGetPanelReference.Invoke(UiPanel.ServicePopup).GetComponent<MyBeautyFactory.ServiceHoverInitializer>();
        if (serviceHover.gameObject.activeSelf)
        {
            serviceHover.Exit();
        }

        // Starts the delay; ShowDelayedIndicator runs when it elapses.
        StartCounting();     
        if (stepInfo != null && stepInfo.StepTag == StepTag.first_client_collect_reward)
        {            
            // The click block and the hidden coin stay in force until Instance_OnInfoPopupShow
            // reverses both for the same tag.
            ReferenceHolder.Get().engine.MainCamera.BlockRotatableClick = true;            
            RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
            if (rotatableObject != null)
            {
                rotatableObject.SetCollectableVisibility(CollectableData.CollectableType.Coin, false);
            }
        }
    }

    private void Instance_OnInfoPopupShow()
    {
        if (stepInfo != null && stepInfo.StepTag == StepTag.first_client_collect_reward)
        {            
            ReferenceHolder.Get().engine.MainCamera.BlockRotatableClick = false;
            RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
            if (rotatableObject != null)
            {
                rotatableObject.SetCollectableVisibility(CollectableData.CollectableType.Coin, true);
            }
        }
    }

    public override void OnDestroy()
    {
        HideInGameIndicator();
        NotificationCenter.Instance.CollectableCollected.Notification -= new NotificationCenter.Notifier<CollectableCollectedEventArgs>.EventHandler(CollectableCollected_Notification);
        TutorialUIController_MBF.Instance.OnInfoPopupShow -= Instance_OnInfoPopupShow;
        base.OnDestroy();
    }

    /// <summary>
    /// Called once by the base class when the delay runs out; nothing is shown if the tagged object
    /// is not on the map.
    /// </summary>
    protected override void ShowDelayedIndicator()
    {
        RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
        if (rotatableObject != null)
        {
            TutorialUIController_MBF.Instance.ShowIndictator(rotatableObject, TutorialUIController_MBF.HandAnimType.point_down);
        }
    }
}
