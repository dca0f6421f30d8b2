/*
 * Runs a tutorial step that points at a story character on the HUD while that character's chapter
 * can be opened, then moves the tutorial forward or back depending on story and UI events. On
 * setup, the required level is read from the step data. If the player is already at that level and
 * the level-up screen is closed, the step jumps straight back to an earlier step. Otherwise it
 * subscribes to chapter, level, quest-tutorial and panel events. Those events show or hide the
 * character arrow and decide when to advance. OnDestroy hides the arrow and removes every handler
 * that setup may have added.
 */
using System.Collections.Generic;
using Hospital.Story;
using static Hospital.Story.StoryCharacter;
using MyBeautyFactory;
using UnityEngine;

public class ChapterReadyToOpenStep : BaseTutorialStep
{
    /// <summary>
    /// Level at or above which the step jumps back; parsed from the step data during setup.
    /// </summary>
    private int requiredLevel;
    /// <summary>
    /// Offset handed to GetPrevStep when jumping back on reaching the required level.
    /// </summary>
    private const int SKIP_TO_LVL_UP_STEP = 0;
    public bool MassageServiceHoverWasClosed;
    public bool HairServiceHoverWasClosed;
    
    /// <summary>
    /// Arrow offset next to the HUD character; the second offset is used on the chapter panel's
    /// start button.
    /// </summary>
    readonly Vector2 arrowPosition = new Vector2(100f, -65f);
    readonly Vector2 backlogArrowPosition = new Vector2(-335f, -60f);
    private bool ArrowShown;

    protected override void SubscribeToCompleteNotification()
    {
        if (stepInfo.StepTag == StepTag.start_ella_chapter_hint_lvl4)
        {
            // Only for this step tag, the story is updated before the level check runs.
            StoryNotificationCenter.Instance.story.InvokeUpdate(null);
        }
        // int.Parse throws if the tag text is not an integer, so this step's data must hold a
        // level number in that field.
        requiredLevel = int.Parse(stepInfo.CameraTargetRotatableObjectTag);
        MyBeautyFactory.LevelUpScreenController levelManager = UIManager.onGetPanelReference(UiPanel.LevelUpScreen).
            GetComponent<MyBeautyFactory.LevelUpScreenController>();
        // For example, with requiredLevel 4 and actualLevel 5 and the level-up screen closed, the
        // step jumps at once. If the screen is still open, the step subscribes instead, and
        // LevelReached_Notification performs the jump later.
        if (GameState.Get().actualLevel >= requiredLevel && !levelManager.gameObject.activeSelf)
        {
            SkipToLelUpStep();
        }
        else
        {
            NotificationCenter.Instance.HUDCharacterChapterReadyToOpenRenderd.Notification += HUDCharacterChapterReadyToOpenRenderd_Notification;
            NotificationCenter.Instance.HUDCharacterChapterNotReadyToOpenRenderd.Notification += HUDCharacterChapterNotReadyToOpenRenderd_Notification;
            NotificationCenter.Instance.ChapterIntroShowed.Notification += ChapterIntoShowed_Notification;
            UIComponent.OnClosed += UIComponent_OnClosed;
            NotificationCenter.Instance.ChapterAccepted.Notification += ChapterAccepted_Notification;
            NotificationCenter.Instance.LevelReached.Notification += LevelReached_Notification;
            NotificationCenter.Instance.QuestTutorialStarted.Notification += QuestTutorialStarted_Notification;
            NotificationCenter.Instance.QuestTutorialEnded.Notification += QuestTutorialEnded_Notification;
            UIComponent.OnShow += UIComponent_OnShow;
        }
    }

    /// <summary>
    /// Showing the panel configured for this step advances the tutorial. The one exception is the
    /// Mia salon hint step, which holds while the introduction is being shown.
    /// </summary>
    void UIComponent_OnShow(UiPanel panel)
    {
        if (panel == stepInfo.panel)
        {
            if (stepInfo.StepTag == StepTag.mia_salon_chapter_start_hint && TutorialUIController_MBF.Instance.showingIntroduction)
                return;

          set.SetNextStep();
        }
    }

    void QuestTutorialEnded_Notification(BaseNotificationEventArgs eventArgs)
    {
        if (IsChapterToOpen())
        {
            ShowArrowOnCharacter(true);
        }
    }

    void QuestTutorialStarted_Notification(BaseNotificationEventArgs eventArgs)
    {
        ShowArrowOnCharacter(false);
    }

    /// <summary>
    /// If the HUD reports this step's chapter as not ready to open, the step moves on instead of
    /// pointing at the character.
    /// </summary>
    void HUDCharacterChapterNotReadyToOpenRenderd_Notification(ChapterStoryCharacterEventArgs eventArgs)
    {
        if (GetChapterCode().Equals(eventArgs.chapterCode))
        {
            this.set.SetNextStep();
        }
    }

    void LevelReached_Notification(LevelReachedAndClosedEventArgs eventArgs)
    {
        // The required level or any higher one triggers the jump; lower levels are ignored.
        if (eventArgs.level < requiredLevel)
        {
            return;
        }
        // The handler unsubscribes first, so a later level event cannot repeat the jump.
        NotificationCenter.Instance.LevelReached.Notification -= LevelReached_Notification;

        SkipToLelUpStep();
    }

    void SkipToLelUpStep()
    {
        // If no earlier step is found at that offset, nothing happens and the step stays current.
        HospitalTutorialStep hospitalTutorialStep = GetPrevStep(SKIP_TO_LVL_UP_STEP);
        if (hospitalTutorialStep != null)
        {
            set.SetStep(hospitalTutorialStep, false, false);
        }
    }


    void ChapterAccepted_Notification(ChapterStoryEventArgs eventArgs)
    {
        if (GetChapterCode().Equals(eventArgs.storyChapter.Code))
        {
            // The arrow is hidden before advancing so that it does not stay on screen after the
            // chapter is accepted.
            HideUiIndicator();
            this.set.SetNextStep();
        }
    }

    void UIComponent_OnClosed(UiPanel panel)
    {
        // Closing the story, box-opening or dialogue popup is a chance to bring the arrow back,
        // but only when the chapter is still openable.
        if (panel == UiPanel.StoryPopup || panel == UiPanel.OpenBoxPopupNew || panel==UiPanel.DialoguePopup)
        {
            MyBeautyFactory.StoryPopupInitializer storyPopup = UIManager.onGetPanelReference(UiPanel.StoryPopup).
                GetComponent<MyBeautyFactory.StoryPopupInitializer>();
            MyBeautyFactory.BoxOpening.UI.BoxOpeningScreenInitializer boxOpeningPopup = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew).
            GetComponent<MyBeautyFactory.BoxOpening.UI.BoxOpeningScreenInitializer>();
            // The arrow returns only if neither the story popup nor the box popup is still active
            // and no quest tutorial set is running, so it never sits on top of those.
            if (IsChapterToOpen() && !storyPopup.gameObject.activeSelf && !boxOpeningPopup.gameObject.activeSelf && TutorialController_MBF.Instance.CurrentQuestTutorialSet == null)
            {
                ShowArrowOnCharacter(true);
            }
        }
    }

    /// <summary>
    /// The character arrow is hidden for any chapter's intro. For this step's own chapter, the
    /// arrow moves to the start-chapter button instead.
    /// </summary>
    void ChapterIntoShowed_Notification(ChapterStoryEventArgs eventArgs)
    {
        ShowArrowOnCharacter(false);
        if (eventArgs.storyChapter.Code == GetChapterCode())
        {
            MyBeautyFactory.ChapterPanelUI chapterPanel = UnityEngine.Object.FindObjectOfType<MyBeautyFactory.ChapterPanelUI>();
            if (chapterPanel != null)
            {
                GameObject startChapterButtonPanel = chapterPanel.startChapterButtonPanel;
                if (startChapterButtonPanel != null)
                {
                    // GetChild(0) needs the button panel to have at least one child; the first
                    // child is taken as the start button.
                    GameObject startChapterButton = startChapterButtonPanel.transform.GetChild(0).gameObject;
                    if (startChapterButton != null)
                    {
                        TutorialUIController_MBF.Instance.ShowTutorialArrowUI(startChapterButton.GetComponent<RectTransform>(), backlogArrowPosition, stepInfo.uiArrowData.scale, 90, TutorialUIController_MBF.HandAnimType.point_down);
                    }
                }
            }
        }
    }

    protected override void PostShowStep()
    {
        // A step restored from a save shows no arrow here; it waits for the HUD render or a panel
        // event to show it.
        if (!FromSave && IsChapterToOpen())
        {
            if (stepInfo.StepTag == StepTag.mia_salon_chapter_start_hint && TutorialUIController_MBF.Instance.showingIntroduction)
                return;

            ShowArrowOnCharacter(true);
        }
    }

    /// <summary>
    /// Returns false as soon as any opened chapter belongs to this step's character. Otherwise it
    /// returns true only if the chapters-to-open map has an entry for that character whose chapter
    /// code matches this step's code.
    /// </summary>
    bool IsChapterToOpen()
    {
        List<StoryChapter> allOpenedChapters = ReferenceHolder.Get().storyController.GetAllOpenedChapters();
        foreach (var item in allOpenedChapters)
        {
            if (item.ChapterCharacterTag == stepInfo.storyCharacterTag)
            {
                return false;
            }
        }

        Dictionary<StoryCharacterTag, StoryChapter> chaptersToOpen = ReferenceHolder.Get().storyController.GetChaptersToOpen();
        foreach (var item in chaptersToOpen)
        {
            if (item.Key == stepInfo.storyCharacterTag && item.Value.Code.Equals(GetChapterCode()))
            {
                return true;
            }
        }

        return false;
    }
    string GetChapterCode()
    {
        // The chapter code is stored in the step data's TargetMachineTag field.
        return stepInfo.TargetMachineTag;
    }

    void HUDCharacterChapterReadyToOpenRenderd_Notification(ChapterStoryCharacterEventArgs eventArgs)
    {
        if (GetChapterCode().Equals(eventArgs.chapterCode))
        {

            MyBeautyFactory.StoryPopupInitializer storyPopup = UIManager.onGetPanelReference(UiPanel.StoryPopup).
                GetComponent<MyBeautyFactory.StoryPopupInitializer>();
            MyBeautyFactory.BoxOpening.UI.BoxOpeningScreenInitializer boxOpeningPopup = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew).
                GetComponent<MyBeautyFactory.BoxOpening.UI.BoxOpeningScreenInitializer>();

            // Same guard as on panel close: no arrow while the story or box popup is active or a
            // quest tutorial set is running.
            if (!storyPopup.gameObject.activeSelf && !boxOpeningPopup.gameObject.activeSelf && TutorialController_MBF.Instance.CurrentQuestTutorialSet == null)
            {
                if (stepInfo.StepTag == StepTag.mia_salon_chapter_start_hint && TutorialUIController_MBF.Instance.showingIntroduction)
                    return;

                ShowArrowOnCharacter(true);
            }
        }
    }

    bool CouldArrowBeShow()
    {
        return true;
    }
    /// <summary>
    /// Showing looks up the character in the HUD staff scroll. If that lookup returns null, no
    /// arrow appears and ArrowShown is left unchanged. Hiding goes through HideUiIndicator.
    /// </summary>
    void ShowArrowOnCharacter(bool show)
    {
        if (show)
        {
            if(CouldArrowBeShow())
            {
                MyBeautyFactory.HUDPanelUI hudPanel = UIManager.onGetPanelReference(UiPanel.MainUI).
                GetComponent<MyBeautyFactory.HUDPanelUI>();
                GameObject character = hudPanel.GetStaffScroll().GetCharacterGameObject(stepInfo.storyCharacterTag);
                if (character != null)
                {
                    TutorialUIController_MBF.Instance.ShowTutorialArrowUI(character.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, -90, TutorialUIController_MBF.HandAnimType.point_down);
                    ArrowShown = true;
                }
            }
        }
        else
        {
            HideUiIndicator();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The arrow is hidden before unsubscribing, which also covers a step that is destroyed
        // while its arrow is showing.
        ShowArrowOnCharacter(false);
        NotificationCenter.Instance.HUDCharacterChapterReadyToOpenRenderd.Notification -= HUDCharacterChapterReadyToOpenRenderd_Notification;
        NotificationCenter.Instance.HUDCharacterChapterNotReadyToOpenRenderd.Notification -= HUDCharacterChapterNotReadyToOpenRenderd_Notification;
        NotificationCenter.Instance.ChapterIntroShowed.Notification -= ChapterIntoShowed_Notification;
        UIComponent.OnClosed -= UIComponent_OnClosed;
        NotificationCenter.Instance.ChapterAccepted.Notification -= ChapterAccepted_Notification;
        NotificationCenter.Instance.LevelReached.Notification -= LevelReached_Notification;
        NotificationCenter.Instance.QuestTutorialStarted.Notification -= QuestTutorialStarted_Notification;
        NotificationCenter.Instance.QuestTutorialEnded.Notification -= QuestTutorialEnded_Notification;
        UIComponent.OnShow -= UIComponent_OnShow;
    }
}
