/*
 * Holds a tutorial step until one of two things is true, and in either case no UI panel is on the
 * stack and the step itself is not active. The first is that the GameState flag
 * FirstPremiumClientStepCompleted is set and no client with ID 100 exists. The second is that a
 * level/experience threshold read from the step data is reached. SubscribeToConditionNotification
 * parses the thresholds and checks once; otherwise it listens to experience changes, diagnosis
 * ends and panel closes. Each event re-runs the check, which detaches all three handlers before
 * marking the condition met, and OnDestroy removes the same handlers if the condition never
 * passed.
 */
using Hospital;

public class FullscreenWithConditionsStep : BaseTutorialStep
{
    private int requiredLevel;
    private int requiredExp;
    
    protected void SetUpData()
    {
        // Both thresholds come from the step's tag fields, which must hold integer text; int.Parse
        // throws on anything else.
        requiredLevel = int.Parse(this.stepInfo.CameraTargetRotatableObjectTag);
        requiredExp = int.Parse(this.stepInfo.TargetMachineTag);
    }
    
    private bool FirstPremiumClientDoneAndRewardClaimed()
    {
        return GameState.Get().FirstPremiumClientStepCompleted &&
          !ReferenceHolder.Get().clientController.IsClientWithIDExist(100);
    }
    
    private bool HaveRequiredLevelAndExp()
    {
        // Level dominates experience: with requiredLevel 5 and requiredExp 200, level 6 with 0 exp
        // passes, level 5 needs at least 200 exp, and level 4 never passes.
        return (GameState.Get().actualLevel > requiredLevel) || (
               (GameState.Get().actualLevel == requiredLevel) && 
               GameState.Get().ExperienceAmount >= requiredExp);
    }
    
    private bool IsAnyPopupNotOpened()
    {
        // Also requires IsActive() to be false, so a step that is already showing cannot fulfil
        // its condition again.
        return UIManager.isStackEmpty()&& 
               !IsActive();
    }
    
    private bool ConditionFullfiled()
    {
        return (FirstPremiumClientDoneAndRewardClaimed() || HaveRequiredLevelAndExp()) && 
               IsAnyPopupNotOpened();
    }
    
    protected override void SubscribeToConditionNotification()
    {
        SetUpData();
        
        // When the condition already holds, no handlers are attached, so the later removals in
        // OnDestroy have nothing to detach.
        if(ConditionFullfiled())
            SetConditionFulified();
        else
        {
            NotificationCenter.Instance.ExpAmountChanged.Notification += 
                ExpAmountChanged_Notification;

            NotificationCenter.Instance.DiagnoseEneded.Notification +=
                DiagnoseEneded_Notification;

            UIComponent.OnClosed += UIComponent_OnClosed;
        }

        // Runs after either branch, so the story update fires even when the condition was met
        // immediately.
        if (stepInfo.StepTag == StepTag.enhancements_info_part1)
            StoryNotificationCenter.Instance.story.InvokeUpdate();
    }

    private void UIComponent_OnClosed(UiPanel panel)
    {
         CheckConditionFullfiled(); 
    }

    void DiagnoseEneded_Notification(PatientCardOpenedEventArgs eventArgs)
    {
        CheckConditionFullfiled();
    }

    protected void ExpAmountChanged_Notification(ExpAmountChangedEventArgs eventArgs)
    {
        CheckConditionFullfiled();
    }
    
    private void CheckConditionFullfiled()
    {
        if (ConditionFullfiled())
        {
            // Handlers are removed before SetConditionFulified so that a later event cannot fulfil
            // the condition a second time.
            NotificationCenter.Instance.ExpAmountChanged.Notification -= 
                ExpAmountChanged_Notification;
            NotificationCenter.Instance.DiagnoseEneded.Notification -= 
                DiagnoseEneded_Notification;
            UIComponent.OnClosed -= UIComponent_OnClosed;
            SetConditionFulified();
        }
    }
    
    protected override bool HasCondition()
    {
        return true;
    }
    
    protected override void SubscribeToCompleteNotification()
    {

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        NotificationCenter.Instance.ExpAmountChanged.Notification -= 
            ExpAmountChanged_Notification;
        NotificationCenter.Instance.DiagnoseEneded.Notification -= 
            DiagnoseEneded_Notification;
        UIComponent.OnClosed -= UIComponent_OnClosed;
    }
}
