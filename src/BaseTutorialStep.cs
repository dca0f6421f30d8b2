/*
 * Drives one tutorial step from its definition. The owning set calls `SetData` and then assigns
 * the step to `CurrentStep`, which calls `OnStart`. `OnStart` can redirect to a level-up step. If
 * the step is active, it shows the guide and subscribes to its completion event. If not, it waits
 * for a condition, and `SetConditionFulified` later reruns `OnStart`. While an in-game popup step
 * is live, handlers for panels showing and closing hide or restore the small tutorial cloud
 * according to the UI stack. `OnDestroy` removes the shared handlers, and derived steps add their
 * own completion logic, conditions and arrow placement.
 */
using MyBeautyFactory;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseTutorialStep
{
    /// <summary>
    /// Both fields stay null until `SetData`, so `OnStart` and every handler depend on `SetData`
    /// having run first.
    /// </summary>
    protected HospitalTutorialStep stepInfo;
    protected BaseTutorialSet set;
    /// <summary>
    /// Only matters when a derived step overrides `HasCondition` to return true.
    /// </summary>
    protected bool ConditionFulified = false;

    /// <summary>
    /// Set by the owning set's `SetStep` before `SetData` and `OnStart` run.
    /// </summary>
    public bool FromSave = false;
    public bool FromRollback = false;

    public HospitalTutorialStep GetStepInfo()
    {
        return stepInfo;
    }

    /// <summary>
    /// The set running this step, under the name the step classes use for it.
    /// </summary>
    protected BaseTutorialSet currentStep
    {
        get { return set; }
    }

    /// <summary>
    /// Thin wrappers over Unity's `Object` lookups, so derived steps can call them without
    /// qualification.
    /// </summary>
    protected static T FindObjectOfType<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    protected static T[] FindObjectsOfType<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>();
    }

    /// <summary>
    /// Also publishes the definition as the controller's current step, so that value follows
    /// whichever step was last set up.
    /// </summary>
    public void SetData(HospitalTutorialStep stepInfo, BaseTutorialSet set)
    {
        this.set = set;
        this.stepInfo = stepInfo;
        TutorialController_MBF.Instance.CurrentStep = stepInfo;
    }

    /// <summary>
    /// Returns null when `PrevSteps` is missing or the index is past its end. For example, with one
    /// entry, index 0 returns it and index 1 returns null.
    /// </summary>
    protected HospitalTutorialStep GetPrevStep(int index)
    {
        return stepInfo.PrevSteps == null || index >= stepInfo.PrevSteps.Count ? null : stepInfo.PrevSteps[index];
    }

    /// <summary>
    /// Called again by SetConditionFulified.
    /// </summary>
    public void OnStart()
    {
        // A level-up redirect replaces this step, so nothing else here may run after it. Otherwise
        // the step is shown or left waiting for its condition, and the enter-save and cloud
        // subscription happen in both cases.
        if (SubscribeToLvlUp())
        {
            return;
        }

        if (IsActive()) // show if no conditions
        {
            set.OnStepActivate();
            SubscribeToNotification();
            ShowStep();

            // `PostShowStep` runs after the camera targeting, so a derived step's own camera or
            // arrow placement takes effect last.
            if (stepInfo.CameraTargetingType != Hospital.CameraTargetingType.NoCameraTarget)
            {
                TutorialUIController_MBF.Instance.TargetCamera(stepInfo);
            }

            PostShowStep();
        }
        else
        {
            SubscribeToConditionNotification();
        }

        if (stepInfo.SaveOnEnter)
        {
            Hospital.SaveDynamoConnector.Instance.InstantSave();
        }      
        TryToSubscribeToShowHideSmallCloud();
    }

    private void TryToSubscribeToShowHideSmallCloud()
    {
        // Each handler is removed before it is added, so a second `OnStart` call from
        // `SetConditionFulified` does not register it twice.
        if (stepInfo.hideSmallCloudWhenAnyPopupOnStackOn && stepInfo.StepInfoType == StepInfoType.InGamePopup)
        {
            UIComponent.OnShowed -= UIComponent_OnShowBase;
            UIComponent.OnClosed -= UIComponent_OnClosedBase;
            UIComponent.OnShowed += UIComponent_OnShowBase;
            UIComponent.OnClosed += UIComponent_OnClosedBase;
        }
    }

    private void UIComponent_OnClosedBase(UiPanel panel)
    {
       UpdateSmallCloudVisibility();
    }

    private void UIComponent_OnShowBase(UiPanel panel)
    {
        UpdateSmallCloudVisibility();
    }

    /// <summary>
    /// Subtracts the ignored panels currently on the stack from the stack count. The result counts
    /// as empty at 0, or at 1 while either tutorial avatar panel is on the stack. For example, a
    /// stack of 3 with two ignored panels and the avatar panel gives 3 - 2 = 1, so this returns
    /// true.
    /// </summary>
    private bool IsStackEmptyExpectSmallClouds()
    {
        var ingnorePanelCount = 0;
        if (stepInfo.ignoringPanels != null)
        {
            foreach (var panel in stepInfo.ignoringPanels)
            {
                var active = UIManager.isPanelOnStack(panel);
                if (active)
                {
                    ingnorePanelCount++;
                }
            }
        }

        return UIManager.stackCount() - ingnorePanelCount == 0 ||
            (UIManager.isPanelOnStack(UiPanel.TutorialHudAvatarPanel) && UIManager.stackCount()-ingnorePanelCount == 1) ||
            (UIManager.isPanelOnStack(UiPanel.TutorialHudAvatarSidePanel) && UIManager.stackCount()-ingnorePanelCount == 1);
    }

    /// <summary>
    /// True when any ignored panel is on the stack.
    /// </summary>
    private bool IsIgnoringPopupActive()
    {
        // An empty ignore list or an empty stack returns true, so the cloud can always come back.
        if(stepInfo.ignoringPanels == null || stepInfo.ignoringPanels.Count == 0 || UIManager.stackCount() == 0)
        {
            return true;
        }

        foreach (var panel in stepInfo.ignoringPanels)
        {
            if (UIManager.isPanelOnStack(panel))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The cloud is re-shown only when the stack is effectively empty, the cloud is hidden and the
    /// ignore check passes. If the stack is not effectively empty, a visible cloud has its
    /// coroutine stopped and is hidden.
    /// </summary>
    private void UpdateSmallCloudVisibility()
    {
        var smallCloudVisibilityNeeded = IsStackEmptyExpectSmallClouds();
        var isSmallCloudActive = IsSmallCloudActive();

        if (smallCloudVisibilityNeeded)
        {
            if (!isSmallCloudActive && IsIgnoringPopupActive())
            {
                ShowStep();
            }
        }
        else
        {
            if (isSmallCloudActive)
            {
                TutorialUIController_MBF.Instance.KillInGameCloudCoroutine();
                TutorialUIController_MBF.Instance.HideInGamePopup();
            }
        }
    }

    bool IsSmallCloudActive()
    {
        // The panel checked depends on `isBottomSmallCloud`. A missing panel reference counts as
        // hidden.
        GameObject smallCloudGO = UIManager.onGetPanelReference(stepInfo.isBottomSmallCloud ? UiPanel.BottomInfoCloudInGame : UiPanel.TutorialInGameCloud);
        return smallCloudGO != null && smallCloudGO.activeSelf;
    }

    /// <summary>
    /// Returns true only after switching the set to `LvlUpStep`, which destroys this step. This
    /// happens when the current level already meets `LevelConstraint`. Otherwise it subscribes to
    /// level-reached notifications (removing first to avoid duplicates) and returns false, so
    /// `OnStart` carries on.
    /// </summary>
    private bool SubscribeToLvlUp()
    {
        if (stepInfo.LvlUpStep != null)
        {
            LevelUpScreenController levelUpScreenController =
                UIManager.onGetPanelReference(UiPanel.LevelUpScreen).GetComponent<LevelUpScreenController>();

            if (GameState.Get().actualLevel >= stepInfo.LevelConstraint)
            {
                set.SetStep(stepInfo.LvlUpStep);
                return true;
            }
            else
            {
                NotificationCenter.Instance.LevelReached.Notification -= LevelReachedAndClosed_Notification_Base;
                NotificationCenter.Instance.LevelReached.Notification += LevelReachedAndClosed_Notification_Base;
            }
        }

        return false;
    }

    /// <summary>
    /// Only the exact constraint level triggers the switch. For example, with constraint 5,
    /// reaching level 4 does nothing.
    /// </summary>
    private void LevelReachedAndClosed_Notification_Base(LevelReachedAndClosedEventArgs eventArgs)
    {
        if (stepInfo.LevelConstraint != eventArgs.level)
            return;

        NotificationCenter.Instance.LevelReachedAndClosed.Notification -= LevelReachedAndClosed_Notification_Base;
        set.SetStep(stepInfo.LvlUpStep);
    }

    private void ShowStep()
    {
        Debug.LogError("ShowStep: " + stepInfo.StepTag);
        TutorialUIController_MBF.Instance.ShowGuidesInformation(stepInfo);
    }

    protected virtual void PostShowStep()
    {
    }

    /// <summary>
    /// Fullscreen dialogs complete when the fullscreen tutorial is hidden; every other step type
    /// leaves completion to the derived class.
    /// </summary>
    private void SubscribeToNotification()
    {
        if (stepInfo.StepInfoType == StepInfoType.FullscreenDialog)
        {
            SubscribeToFullscreenTutHiddenNotification();
        }
        else
        {
            SubscribeToCompleteNotification();
        }
    }
    protected abstract void SubscribeToCompleteNotification();

    public virtual void OnUpdate()
    {
    }

    /// <summary>
    /// No handler is added when `IsNull` reports false for the notification, so this step then
    /// depends on a handler already attached.
    /// </summary>
    private void SubscribeToFullscreenTutHiddenNotification()
    {
        var notifications = NotificationCenter.Instance;

        if (!notifications.FullscreenTutHidden.IsNull())
        {
            Debug.Log("Notification already subscribed. Will not subscribe again.");
            return;
        }

        Debug.LogError("+ Sub to event: TUT CLOSE");

        notifications.FullscreenTutHidden.Notification += FullscreenTutHidden_Notification;
    }

    protected virtual void OnStepCompleted()
    {

    }

    /// <summary>
    /// Runs the completion hook, then advances the set. Advancing destroys this step, which removes
    /// this handler.
    /// </summary>
    private void FullscreenTutHidden_Notification(FullscreenTutHiddenEventArgs eventArgs)
    {
        OnStepCompleted();
        set.SetNextStep();
    }

    /// <summary>
    /// Runs only the completion hook and does not advance the set.
    /// </summary>
    public void CompleteStep()
    {
        OnStepCompleted();
    }

    /// <summary>
    /// Gives the coins and experience the step definition grants for completing the step.
    /// </summary>
    public void GiveStepReward()
    {
        // Rewards of zero or less are skipped. `SetNextStep` calls this before switching to the
        // next step.
        if (stepInfo.CoinsReward > 0)
        {
            GameState.Get().AddResource(ResourceType.Coin, stepInfo.CoinsReward, EconomySource.Tutorial);
        }

        if (stepInfo.ExperienceReward > 0)
        {
            GameState.Get().AddResource(ResourceType.Exp, stepInfo.ExperienceReward, EconomySource.Tutorial);
        }
    }

    /// <summary>
    /// The flag makes `IsActive` return true, so rerunning `OnStart` now shows the step and
    /// subscribes to completion.
    /// </summary>
    protected void SetConditionFulified()
    {
        ConditionFulified = true;
        OnStart();
    }

    protected virtual void SubscribeToConditionNotification()
    {

    }

    /// <summary>
    /// Removes the handlers this base class may have added; removing one that was never added has
    /// no effect. Derived overrides call this as well.
    /// </summary>
    public virtual void OnDestroy()
    {
        Debug.LogError("- UnSub to event: TUT CLOSE");
        var notifications = NotificationCenter.Instance;
        notifications.FullscreenTutHidden.Notification -= FullscreenTutHidden_Notification;
        NotificationCenter.Instance.LevelReached.Notification -= LevelReachedAndClosed_Notification_Base;
        TutorialUIController_MBF.Instance.StopShowCoroutines();

        UIComponent.OnShowed -= UIComponent_OnShowBase;
        UIComponent.OnClosed -= UIComponent_OnClosedBase;
    }

    /// <summary>
    /// With no condition this is always true. With a condition, it stays false until
    /// `SetConditionFulified` runs.
    /// </summary>
    public bool IsActive()
    {
        return !HasCondition() || ConditionFulified;
    }

    protected virtual bool HasCondition()
    {
        return false;
    }

    protected void HideInGameIndicator()
    {
        TutorialUIController_MBF.Instance.HideIndicator();
    }

    protected void HideUiIndicator()
    {
        TutorialUIController_MBF.Instance.tutorialArrowUI.Hide();
    }

    /// <summary>
    /// The vignette panel is opened only if it is not already on the stack. Then its controller is
    /// initialized with the given rect and curve.
    /// </summary>
    protected void ShowVignette(Rect rect, TutorialFocusVignetteAnimationCurveType curve)
    {
        if (!UIManager.isPanelOnStack(UiPanel.TutorialFocusVignette))
        {
            UIManager.onShowPanel(UiPanel.TutorialFocusVignette);
        }

        TutorialFocusVignetteData tutorialFocusVignetteData = new TutorialFocusVignetteData
        {
            tutorialFocusVignetteViewStrategy = new TutorialFocusVignetteViewStrategy(),
            tutorialVignetteAnimationUnit = new TutorialFocusVignetteAnimationUnit
            {
                rect = rect,
                animationType = curve
            }
        };
        TutorialFocusVignetteController ingameIndicatorController = UIManager.onGetPanelReference(UiPanel.TutorialFocusVignette).GetComponent<TutorialFocusVignetteController>();
        ingameIndicatorController.Initialize(tutorialFocusVignetteData);
    }

    /// <summary>
    /// The medicine is added to the game state before any visual feedback. Enhanced resources get a
    /// world-space particle at the pointer. Other medicines queue the amount on the storage counter
    /// and show a UI particle whose callbacks play the reward sound and remove that same amount
    /// with the same tank flag.
    /// </summary>
    protected void GiveMedicineReward(MedicineRef medicineRef, int giftAmount)
    {
        bool isTankElixir = medicineRef.IsMedicineForTankElixir();
        var medicine = ResourcesHolder.Get().GetMedicineInfos(medicineRef);
        GameState.Get().AddResource(medicineRef, giftAmount, true, EconomySource.Tutorial);
        if (medicine is Hospital.EnhancedResourceInfo)
        {
            ReferenceHolder.Get().giftSystem.CreateGiftParticle(SimpleUI.GiftType.NonStoragableItem, Camera.main.ScreenToWorldPoint(Input.mousePosition), giftAmount,
                0f, 1.75f, Vector3.one, Vector3.one, ResourcesHolder.Get().GetSpriteForCure(medicineRef), null, null, true);
        }
        else
        {
            UIController.get.storageCounter.AddManyLater(giftAmount, isTankElixir);
            ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(SimpleUI.GiftType.Medicine, Vector2.zero, giftAmount,
                0f,
                1.75f, Vector3.one, new Vector3(1f, 1f, 1f), ResourcesHolder.Get().GetSpriteForCure(medicineRef),() =>
                {
                    SoundsController.Instance.PlayReward();
                },
                () =>
                {
                    UIController.get.storageCounter.Remove(giftAmount, isTankElixir);
                });
        }
    }

    protected void UpadeInfoCarouselButtonVisibility(bool show)
    {
    }
}
