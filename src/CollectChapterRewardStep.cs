/*
 * Guides the player to claim a story chapter reward, taking the chapter code from the step's
 * camera target tag. The step completes when ChapterRewardCollected reports that chapter, and it
 * jumps to the step returned by GetPrevStep(SKIP_STEP) once level 4 or higher is reached. An arrow
 * points at the chapter's character in the HUD staff scroll while the chapter is in the Claim
 * state. For josh_c1_gift_open this is checked at subscription, on HUD refreshes and on
 * ready-to-complete events; for every tag it is checked after each story popup close. When the
 * chapter's backlog renders, the arrow moves from the character to the panel's tasks-completed
 * button.
 */
using Hospital.Story;
using MyBeautyFactory;
using UnityEngine;

public class CollectChapterRewardStep: BaseTutorialStep
{
    /// <summary>
    /// Argument passed to GetPrevStep when level 4 or higher is reached.
    /// </summary>
    const int SKIP_STEP = 0;
    const int MAIN_UI_CHARACTER_STEP = 1;

    /// <summary>
    /// Hand offsets: the first for the tasks-completed button in the chapter panel, the second for
    /// the character in the HUD.
    /// </summary>
    readonly Vector2 arrowPositionReward = new Vector2(-205, -60);
    readonly Vector2 arrowPosition = new Vector2(115, -60);

    bool IndicatorOnMainUIEnabled()
    {
        return stepInfo.StepTag == StepTag.josh_c1_gift_open;
    }

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.ChapterRewardCollected.Notification += ChapterRewardCollected_Notification;
        NotificationCenter.Instance.LevelReached.Notification += LevelReachedAndClosed_Notification;
        UIComponent.OnClosed += UIComponent_OnClosed;
        NotificationCenter.Instance.ChapterBacklogRendered.Notification += ChapterBacklogRendered_Notification;

        if (IndicatorOnMainUIEnabled()) {
            NotificationCenter.Instance.ChapterReadyToComplete.Notification += ChapterReadyToComplete_Notification;
            NotificationCenter.Instance.HUDCharactersRefreshed.Notification += HUDCharactersRefreshed_Notification;
            TryToShowArrowOnCharacterIfChapterIsToClaim();
        }
    }

    void HUDCharactersRefreshed_Notification(BaseNotificationEventArgs eventArgs)
    {
        TryToShowArrowOnCharacterIfChapterIsToClaim();
    }

    void ChapterReadyToComplete_Notification(ChapterStoryEventArgs eventArgs)
    {
        // Compares the character tag, not the chapter code, so any chapter of the step's character
        // that becomes ready shows the arrow.
        if (eventArgs.storyChapter.ChapterCharacterTag == stepInfo.storyCharacterTag) {
            ShowArrowOnCharacter(true);
        }
    }

    void ChapterBacklogRendered_Notification(ChapterStoryEventArgs eventArgs)
    {
        // Once the target chapter's panel renders, the arrow moves off the character and onto the
        // tasks-completed button.
        if (eventArgs.storyChapter != null && eventArgs.storyChapter.Code == GetTargetChapterCode()) {
            ShowArrowOnCharacter(false);
            ShowArrowTutorialButton(true, eventArgs.fromBacklog);
        }
    }

    void TryToShowArrowOnCharacterIfChapterIsToClaim()
    {
        System.Collections.Generic.List<StoryChapter> storyChapters = ReferenceHolder.Get(false).storyController.GetAllOpenedChapters();
        if (storyChapters != null && storyChapters.Count > 0) {
            foreach (StoryChapter sc in storyChapters) {
                // Stops at the first opened chapter that matches the code and is in the Claim
                // state; if none matches, the current arrow is left as it is.
                if (sc.Code == GetTargetChapterCode() && sc.GetCurrentChapterState() == Hospital.Story.States.StoryChapterState.StoryChapterStateType.Claim) {
                    ShowArrowOnCharacter(true);
                    break;
                }
            }
        }
    }

    string GetTargetChapterCode()
    {
        return stepInfo.CameraTargetRotatableObjectTag;
    }

    void UIComponent_OnClosed(UiPanel panel)
    {
        if (panel == UiPanel.StoryPopup) {
            TryToShowArrowOnCharacterIfChapterIsToClaim();
        }
    }

    void LevelReachedAndClosed_Notification(LevelReachedAndClosedEventArgs eventArgs)
    {
        // Levels below 4 are ignored; for example, level 3 keeps this step, while level 4 jumps to
        // the earlier step.
        if (eventArgs.level < 4)
            return;
        HospitalTutorialStep hts = GetPrevStep(SKIP_STEP);
        if (hts != null) {
            // Unsubscribes before SetStep, so the jump happens at most once; if no step is found,
            // the handler stays attached for later levels.
            NotificationCenter.Instance.LevelReached.Notification -= LevelReachedAndClosed_Notification;
            set.SetStep(hts, false);
        }
    }

    void ChapterRewardCollected_Notification(ChapterStoryEventArgs eventArgs)
    {
        // Compares the collected chapter's code with the camera target tag, the same value
        // GetTargetChapterCode returns.
        if (this.stepInfo.CameraTargetRotatableObjectTag == eventArgs.storyChapter.Code) {
            set.SetNextStep();
        }
    }

    void ShowArrowTutorialButton(bool show, bool fromBacklog)
    {
        if (show) {
            // Looks up the chapter panel in the scene; if there is none, no arrow is shown.
            ChapterPanelUI chapterPanelUI = UnityEngine.Object.FindObjectOfType<ChapterPanelUI>();
            if (chapterPanelUI != null) {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUIForScroll(chapterPanelUI.tasksCompletedButton.GetComponent<RectTransform>(), arrowPositionReward,
                    stepInfo.uiArrowData.scale, 90f, false, true, handAnimType: TutorialUIController_MBF.HandAnimType.point_down);
            }
        } else {
            HideUiIndicator();
        }
    }

    public override void OnDestroy ()
    {
        base.OnDestroy();
        // The HUD-refresh and ready-to-complete handlers were attached only for the josh tag, so
        // they are removed under the same check.
        if (IndicatorOnMainUIEnabled()) {
            NotificationCenter.Instance.ChapterReadyToComplete.Notification -= ChapterReadyToComplete_Notification;
            NotificationCenter.Instance.HUDCharactersRefreshed.Notification -= HUDCharactersRefreshed_Notification;
        }

        ShowArrowTutorialButton(false, false);
        ShowArrowOnCharacter(false);

        NotificationCenter.Instance.ChapterRewardCollected.Notification -= ChapterRewardCollected_Notification;
        NotificationCenter.Instance.LevelReached.Notification -= LevelReachedAndClosed_Notification;
        UIComponent.OnClosed -= UIComponent_OnClosed;
        NotificationCenter.Instance.ChapterBacklogRendered.Notification -= ChapterBacklogRendered_Notification;
    }

    void ShowArrowOnCharacter(bool show)
    {
        if (show) {
            HUDPanelUI hudPanel = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();
            // No arrow is shown when the staff scroll has no object for the character tag.
            GameObject characterTagGameObject = hudPanel.GetStaffScroll().GetCharacterGameObject(this.stepInfo.storyCharacterTag);
            if (characterTagGameObject != null) {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(characterTagGameObject.GetComponent<RectTransform>(), arrowPosition,
                    stepInfo.uiArrowData.scale, angle: -90, handAnimType: TutorialUIController_MBF.HandAnimType.point_down);
            }
        } else {
            HideUiIndicator();
        }
    }
}
