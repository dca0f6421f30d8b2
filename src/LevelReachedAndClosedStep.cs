/*
 * Tutorial step whose condition is reaching the level parsed from CameraTargetRotatableObjectTag
 * with the level-up screen closed and no popup coroutine running. That is met either on the spot
 * or through a LevelReachedAndClosed event for that exact level. Completion depends on the step
 * tag: level_5 advances at once, and level_4_part_1 may jump to a previous step when
 * ProbeTableTutorialSkipIsNeeded. level_4_notifications_info opens the notifications popup and
 * advances when that panel closes. ShowDelayedIndicator is overridden to close the notifications
 * popup.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine.Events;

public class LevelReachedAndClosedStep : DelayedArrowTutorialStep
{
    private const int SKIP_STEP = 0;
    private const int TUTORIAL_PROBETABLE_SEED_HARVEST = 3;
    
    private int requiredLevel;
    private UiPanel notificationInfoPanel = UiPanel.NotificationsPopup;
    
    protected override void SubscribeToCompleteNotification()
    {
        if (stepInfo.StepTag == StepTag.level_5)
            currentStep.SetNextStep();
        else if (stepInfo.StepTag == StepTag.level_4_part_1)
        {
            HospitalTutorialStep curStep = GetPrevStep(SKIP_STEP);
            // Jumps only when a step at SKIP_STEP exists and the skip check returns true;
            // otherwise this tag leaves the step waiting with no completion handler attached.
            if (curStep != null && ProbeTableTutorialSkipIsNeeded())
            {
                NotificationCenter.Instance.LevelReachedAndClosed.Notification -= LevelReachedAndClosed_Notification;
                currentStep.SetStep(curStep);
            }
        }
        else if (stepInfo.StepTag == StepTag.level_4_notifications_info)
            UIComponent.OnClosed += UIComponent_OnClose;
    }
    void CloseNotificationPopup()
    {
        NotificationsPopupInitializer script =
            UIManager.onGetPanelReference(UiPanel.NotificationsPopup).GetComponent<NotificationsPopupInitializer>();
        if (script != null)
            script.Exit();
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        // The tag is checked again because the handler could outlive a change of step data; only
        // closing NotificationsPopup counts.
        if (panel == notificationInfoPanel && stepInfo.StepTag == StepTag.level_4_notifications_info)
        {
            currentStep.SetNextStep();
            // Past start_ella_chapter_hint_lvl4 now: the chapters ShowHUDCharacterTutorialCondition hid until it show on the HUD.
            StoryNotificationCenter.Instance.story.InvokeUpdate();
        }
    }
    
    protected override void PostShowStep()
    {
        if(stepInfo.StepTag == StepTag.level_4_notifications_info)
        {
            NotificationsPopupInitializer script =
                UIManager.onGetPanelReference(UiPanel.NotificationsPopup).GetComponent<NotificationsPopupInitializer>();
            if (script != null)
                script.Open(() => {
                    LocalNotificationController.Instance.TryRegisterForNotifications();
                    StartCounting();
                });
        }
    }

    private bool ProbeTableTutorialSkipIsNeeded()
    {
        // Counts tables whose producedElixir is null; against TUTORIAL_PROBETABLE_SEED_HARVEST of
        // 3, two such tables give true (skip needed), three or more give false, and no tables at
        // all also give true.
        int probeTableReadyToPickupCount = 0;
        ProbeTable[] probeTable  = FindObjectsOfType<ProbeTable>();
        for (int i = 0; i < probeTable.Length; i++)
        {
            if (probeTable[i].producedElixir == null)
                probeTableReadyToPickupCount++;
        }

        if (probeTableReadyToPickupCount >= TUTORIAL_PROBETABLE_SEED_HARVEST)
            return false;

        return true;
    }
    
    protected override void SubscribeToConditionNotification()
    {
        // The tag field must contain integer text; int.Parse throws otherwise.
        requiredLevel = int.Parse(stepInfo.CameraTargetRotatableObjectTag);

        LevelUpScreenController script =
            UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponent<LevelUpScreenController>();

        // Reaching the level alone is not enough: with requiredLevel 5, a player at level 6 still
        // waits while the level-up screen is active or a popup coroutine has started.
        if (GameState.Get().actualLevel >= requiredLevel && !script.gameObject.activeSelf
            && !GameState.Get().IsShowingPopupCoroutineStarted())
        {
            SetConditionFulified();
        }
        else
        {
            NotificationCenter.Instance.LevelReachedAndClosed.Notification += LevelReachedAndClosed_Notification;
            if (stepInfo.StepTag == StepTag.level_5_intro_part_1)
            {
                UpadeInfoCarouselButtonVisibility(true);
                NotificationCenter.Instance.LevelUp.Notification += LevelUp_Notification;
            }
        }

        if (stepInfo.StepTag == StepTag.level_5_start_martha)
            StoryNotificationCenter.Instance.story.InvokeUpdate();
    }

    private void LevelUp_Notification(LevelUpEventArgs eventArgs)
    {
        // The handler only detaches itself once level 5 or higher arrives; it takes no other
        // action.
        if (stepInfo.StepTag == StepTag.level_5_intro_part_1 && eventArgs.newLevel >= 5)
            NotificationCenter.Instance.LevelUp.Notification -= LevelUp_Notification;
    }

    void LevelReachedAndClosed_Notification(LevelReachedAndClosedEventArgs eventArgs)
    {
        // Events for other levels are ignored and keep the handler attached; with requiredLevel 5,
        // an event for level 4 does nothing.
        if(requiredLevel != eventArgs.level)
            return;
        
        NotificationCenter.Instance.LevelReachedAndClosed.Notification -= LevelReachedAndClosed_Notification;
        
        SetConditionFulified();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        NotificationCenter.Instance.LevelReachedAndClosed.Notification -= LevelReachedAndClosed_Notification;
        NotificationCenter.Instance.LevelUp.Notification -= LevelUp_Notification;
        UIComponent.OnClosed -= UIComponent_OnClose;
    }
    
    protected override bool HasCondition()
    {
        return true;
    }

    protected override void ShowDelayedIndicator()
    {
        CloseNotificationPopup();
    }
    
    protected override float GetArrowDelay()
    {
        return 1.0f;
    }
}
