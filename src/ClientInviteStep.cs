/*
 * Runs a tutorial step in which the player drags a client portrait from the service popup into a
 * room queue, and the step ends as soon as any client is added to a queue. The subscriptions made
 * in SubscribeToCompleteNotification route popup show and close events and notifications into
 * handlers. Those handlers turn on and off the portrait blinking, the drag-hand arrow, an in-game
 * guide popup and a point-down indicator on the camera target object. PostShowStep and
 * ShowDelayedIndicator cover the case where the popup is already open, and after a restore from
 * save the step force-clicks the target object to open it. OnDestroy removes all nine
 * subscriptions, then hides the arrow, the blinking and the in-game indicator.
 */
using MyBeautyFactory;
using Hospital.Story;
using UnityEngine;
using System.Collections.Generic;
using Hospital;
using UnityEngine.UI;

public class ClientInviteStep : DelayedArrowTutorialStep {
    /// <summary>
    /// Client ID required by the level_6_treatment_premium_info step; if no client with this ID
    /// exists, PostShowStep advances at once.
    /// </summary>
    const long clientID = 100;
    /// <summary>
    /// Size of the massage queue at which the massage_add_to_queue_2 step counts as already done.
    /// </summary>
    const int clientsInQueueSize = 2;
    const DiagRoomType clientsInQueueRoom = DiagRoomType.Massage;

    /// <summary>
    /// Step tags that get the swipe hand animation over the first portrait; other tags get only the
    /// blinking.
    /// </summary>
    readonly List<StepTag> showDragAnim = new List<StepTag>() {
        StepTag.first_client_add_to_queue,
        StepTag.massage_add_to_queue_1,
        StepTag.massage_add_to_queue_2,
        StepTag.hair_salon_add_to_queue_lvl3,
        StepTag.massage_add_to_queue_lvl3,
        StepTag.level_6_treatment_premium_info
    };

    /// <summary>
    /// Offset of the hand arrow relative to the portrait's RectTransform.
    /// </summary>
    readonly Vector2 arrowPosition = new Vector2(10, -60);

    protected override void SubscribeToCompleteNotification()
    {
        // This check runs before any handler is attached, so advancing here leaves nothing
        // subscribed; for example, with 2 clients already in the massage queue the step is skipped
        // at once.
        if (stepInfo.StepTag == StepTag.massage_add_to_queue_2 && HospitalDataHolder.Instance.ReturnPatientInQueueSize(DiagRoomType.Massage) == clientsInQueueSize) {
            set.SetNextStep();
            return;
        }

        UIComponent.OnShowed += UIComponent_OnShowed;
        UIComponent.OnShow += UIComponent_OnShow;
        UIComponent.OnClosed += UIComponent_OnClosed;
        UIComponent.OnClose += UIComponent_OnClose;
        NotificationCenter.Instance.ServicePortraitShowed.Notification += ServicePortraitShowed_Notification;
        NotificationCenter.Instance.ServicePortraitClosed.Notification += ServicePortraitClosed_Notification;
        NotificationCenter.Instance.ClientToQueueAdded.Notification += ClientToQueueAdded_Notification;
        NotificationCenter.Instance.ClientScrollInServicePopupRefreshed.Notification += ClientScrollInServicePopupRefreshed_Notification;

        // Only the premium info step watches spawned collectables.
        if (stepInfo.StepTag == StepTag.level_6_treatment_premium_info)
            NotificationCenter.Instance.CollectableSpawned.Notification += CollectableSpawned_Notification;
    }

    void CollectableSpawned_Notification(CollectableSpawnedEventArgs eventArgs)
    {
        // Reacts only to coin or experience collectables spawned on the camera target object while
        // the service popup is active, and then collects every collectable of both types from that
        // object.
        if (eventArgs.collectable.data.collectableType == CollectableData.CollectableType.Coin || eventArgs.collectable.data.collectableType == CollectableData.CollectableType.Exp) {
            if (eventArgs.rObj.Tag == stepInfo.CameraTargetRotatableObjectTag) {
                ServiceHoverUI serviceHoverUI = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverUI>();
                if (serviceHoverUI.gameObject.activeSelf) {
                    RotatableObject rObj = HospitalAreasMapController.Map.FindRotatableObject(this.stepInfo.CameraTargetRotatableObjectTag, false);
                    if (rObj != null) {
                        rObj.CollectAllCollectableOfType(CollectableData.CollectableType.Coin, true);
                        rObj.CollectAllCollectableOfType(CollectableData.CollectableType.Exp, true);
                    }
                }
            }
        }
    }

    void UIComponent_OnClose(UiPanel panel)
    {
        // Closing the service popup hides the guide popup only for steps whose info is shown as an
        // in-game popup.
        if (panel == UiPanel.ServicePopup && stepInfo.StepInfoType == StepInfoType.InGamePopup) {
            TutorialUIController_MBF.Instance.HideInGamePopup();
        }
    }

    protected override float GetArrowDelay()
    {
        return 0.1f;
    }

    void UIComponent_OnShow(UiPanel panel)
    {
        if (panel == UiPanel.ServicePopup) {
            // The world indicator on the target object is hidden while the popup is open;
            // UIComponent_OnClosed shows it again once the popup closes.
            HideInGameIndicator();

            if (stepInfo.StepInfoType == StepInfoType.InGamePopup) {
                // For the premium info step the guide appears only if the open popup belongs to a
                // massage room; every other tag shows it whenever the popup opens.
                if (stepInfo.StepTag != StepTag.level_6_treatment_premium_info || 
                (stepInfo.StepTag == StepTag.level_6_treatment_premium_info && IsSpecificServiceHoverOpened(DiagRoomType.Massage)))
                    TutorialUIController_MBF.Instance.ShowGuidesInformation(stepInfo);
            }
        }
    }

    /// <summary>
    /// Returns true only when the service popup is active and its current room is non-null and of
    /// the given type; GetCurrentRoom is called twice, so the null check guards the second call.
    /// </summary>
    private bool IsSpecificServiceHoverOpened(DiagRoomType diagRoomType)
    {
        ServiceHoverInitializer serviceHoverInitializer = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
        return serviceHoverInitializer.gameObject.activeSelf &&
            serviceHoverInitializer.GetCurrentRoom()!=null &&
            serviceHoverInitializer.GetCurrentRoom().RoomType == diagRoomType;
    }

    void UIComponent_OnClosed(UiPanel panel)
    {
        if (panel == UiPanel.ServicePopup) {
            // The hair_salon_add_to_queue_4 step gets no indicator or popup handling after the
            // popup closes.
            if (stepInfo.StepTag == StepTag.hair_salon_add_to_queue_4)
                return;
            
            // After the popup closes, the hand points down at the target object again so the
            // player can reopen it.
            RotatableObject rObj = HospitalAreasMapController.Map.FindRotatableObject(this.stepInfo.CameraTargetRotatableObjectTag, false);
            if (rObj != null) {
                TutorialUIController_MBF.Instance.ShowIndictator(rObj, TutorialUIController_MBF.HandAnimType.point_down, 0, 0, false);
            }

            // The premium info step dismisses its guide popup here, after the close, instead of in
            // UIComponent_OnClose.
            if (stepInfo.StepInfoType == StepInfoType.InGamePopup && stepInfo.StepTag == StepTag.level_6_treatment_premium_info) {
                TutorialUIController_MBF.Instance.HideInGamePopup();
            }
        }
        
    }

    /// <summary>
    /// Reruns the popup-shown handler, which looks up the first portrait again and reapplies the
    /// blinking and drag arrow to it.
    /// </summary>
    void ClientScrollInServicePopupRefreshed_Notification(BaseNotificationEventArgs eventArgs)
    {
        UIComponent_OnShowed(UiPanel.ServicePopup);
    }

    /// <summary>
    /// Any client sent to a room completes the step; the event arguments are not inspected.
    /// </summary>
    void ClientToQueueAdded_Notification(SendClientToBeautyRoomEventArgs eventArgs)
    {
        set.SetNextStep();
    }

    void ServicePortraitClosed_Notification(RemoveObstacleHoverEventArgs eventArgs)
    {
    }

    /// <summary>
    /// Stops the blinking, and through ShowUiDragAnim(false) also hides the arrow and unblocks
    /// camera input.
    /// </summary>
    void ServicePortraitShowed_Notification(BaseNotificationEventArgs eventArgs)
    {
        PortraitBlinking(false);
        ShowUiDragAnim(false);
    }

    protected override void PostShowStep()
    {
        // Makes sure at least one unit of the parsed medicine exists: if the count is 0, one unit
        // is granted with the tutorial economy source.
        if (stepInfo.StepTag == StepTag.level_6_treatment_premium_info) {
            MedicineRef massageRef = MedicineRef.Parse("BaseElixir(10)");
            if (GameState.Get(false).GetCureCount(massageRef) == 0)
                GameState.Get(false).AddResource(massageRef, 1, true, EconomySource.Tutorial);

            // If the client is absent, the step advances and returns before the popup handling
            // below.
            if (!ReferenceHolder.Get(false).clientController.IsClientWithIDExist(clientID)) {
                set.SetNextStep();
                return;
            }
        }

        ServiceHoverInitializer serviceHoverInitializer = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();

        // If the popup is already open, its show events have already fired, so counting starts
        // directly; if it is closed and the step was restored from save, force-clicking the target
        // object opens it instead.
        if (serviceHoverInitializer.gameObject.activeSelf) {
            StartCounting();
        }
        else if (FromSave) {
            RotatableObject rObj = HospitalAreasMapController.Map.FindRotatableObject(this.stepInfo.CameraTargetRotatableObjectTag, false);
            if (rObj != null) {
                rObj.ForceClick(true, true);
            }
        }
    }

    protected override void ShowDelayedIndicator()
    {
        ServiceHoverInitializer serviceHoverInitializer = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();

        // Reapplies the popup-shown effects only if the popup is still active when the delay ends.
        if (serviceHoverInitializer.gameObject.activeSelf) {
            UIComponent_OnShowed(UiPanel.ServicePopup);
        }
    }

    void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.ServicePopup) {
            // Applies the same massage-room filter as UIComponent_OnShow, here to the blinking and
            // the drag arrow.
            if (stepInfo.StepTag != StepTag.level_6_treatment_premium_info ||
            (stepInfo.StepTag == StepTag.level_6_treatment_premium_info && IsSpecificServiceHoverOpened(DiagRoomType.Massage))) {
                PortraitBlinking(true);
                ShowUiDragAnim(true);
            }
        }
    }

    /// <summary>
    /// Returns the first portrait in the service popup; callers treat null as nothing to highlight.
    /// </summary>
    GameObject GetPortrait()
    {
        ServiceHoverInitializer serviceHoverInitializer = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
        return serviceHoverInitializer.GetFirstPortraitGameObject();
    }

    int CountPortraits()
    {
        ServiceHoverInitializer serviceHoverInitializer = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
        return serviceHoverInitializer.CountPortraits();
    }

    /// <summary>
    /// Blinks the first portrait's Image at scale 1.075 and does nothing when the portrait or its
    /// Image is missing; passing false stops any blinking from the tutorial controller.
    /// </summary>
    void PortraitBlinking(bool blinking)
    {
        if (blinking) {
            GameObject portrait = GetPortrait();

            if (portrait == null)
                return;
            Image image = portrait.GetComponent<Image>();
            if (image == null)
                return;

            TutorialUIController_MBF.Instance.BlinkImage(image, 1.075f, true, 0);
        }
        else {
            TutorialUIController_MBF.Instance.StopBlinking();
        }
    }

    void ShowUiDragAnim(bool show)
    {
        if (show) {
            // Tags outside showDragAnim get neither the arrow nor the input block.
            if (!showDragAnim.Contains(stepInfo.StepTag))
                return;
            
            GameObject dragObject = GetPortrait();
            if (dragObject != null) {
                TutorialUIController_MBF.HandAnimType animType = TutorialUIController_MBF.HandAnimType.swipe_down;
                // With more than 3 portraits the premium info step uses a diagonal swipe; for
                // example, 4 portraits give swipe_diagonal and 3 give swipe_down.
                if (stepInfo.StepTag == StepTag.level_6_treatment_premium_info && CountPortraits()>3)
                    animType = TutorialUIController_MBF.HandAnimType.swipe_diagonal;

                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(dragObject.GetComponent<RectTransform>(), arrowPosition,
                    stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, animType, -1);
            }

            // Only the first-client step locks camera input while the arrow shows, but hiding
            // always unlocks it.
            if (stepInfo.StepTag == StepTag.first_client_add_to_queue)
                ReferenceHolder.Get(false).engine.MainCamera.BlockUserInput = true;
        } else {
            HideUiIndicator();
            ReferenceHolder.Get(false).engine.MainCamera.BlockUserInput = false;
        }
    }

    public override void OnDestroy()
    {
        UIComponent.OnShowed -= UIComponent_OnShowed;
        UIComponent.OnShow -= UIComponent_OnShow;
        UIComponent.OnClosed -= UIComponent_OnClosed;
        UIComponent.OnClose -= UIComponent_OnClose;
        NotificationCenter.Instance.ServicePortraitShowed.Notification -= ServicePortraitShowed_Notification;
        NotificationCenter.Instance.ServicePortraitClosed.Notification -= ServicePortraitClosed_Notification;
        NotificationCenter.Instance.ClientToQueueAdded.Notification -= ClientToQueueAdded_Notification;
        NotificationCenter.Instance.ClientScrollInServicePopupRefreshed.Notification -= ClientScrollInServicePopupRefreshed_Notification;
        NotificationCenter.Instance.CollectableSpawned.Notification -= CollectableSpawned_Notification;

        // Hiding here also unlocks camera input, so tearing down mid-step does not leave the
        // camera blocked.
        ShowUiDragAnim(false);
        PortraitBlinking(false);
        HideInGameIndicator();

        base.OnDestroy();
    }
}
