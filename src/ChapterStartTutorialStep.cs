/*
 * Waits for the summary dialogue of the target chapter, then points an arrow at the tutorial
 * button for one chapter task. When the dialogue opens, the step records whether it came from the
 * backlog, starts the base step's counting, and, for one specific step tag, makes the task's
 * tutorial button bounce and blink. fromBacklog decides whether the task panel is looked up in the
 * story popup or the dialogue popup. Starting the chapter quest tutorial for the configured task
 * index advances the step. Closing the story popup rewinds to an earlier step, and OnDestroy stops
 * the arrow and the bouncing.
 */
using UnityEngine;
using MyBeautyFactory;
using Hospital;

public class ChapterStartTutorialStep : DelayedArrowTutorialStep
{
    /// <summary>
    /// Set from the dialogue event and read by every task-panel lookup, including the one made
    /// during OnDestroy.
    /// </summary>
    private bool fromBacklog;
    private const int INDICATOR_ON_HUD_CHARACTER = 0;
    
    /// <summary>
    /// Arrow offsets on the task panel: the bottom offset is used for task index 0, the top offset
    /// for later tasks.
    /// </summary>
    readonly Vector2 arrowPositionTaskTop = new Vector2(400f, 15f);
    readonly Vector2 arrowPositionTaskBottom = new Vector2(406f, -113f);
    readonly Vector2 arrowPositionCharacter = new Vector2(125f, -40f);

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.ChapterSummaryDialogueOpened.Notification += ChapterSummaryDialogueOpened_Notification;
        NotificationCenter.Instance.ChapterQuestTutorialStarted.Notification += ChapterQuestTutorialStarted_Notification;
        NotificationCenter.Instance.ChapterBacklogRendered.Notification += ChapterBacklogRendered_Notification;
        UIComponent.OnClosed += UIComponent_OnClose;
    }

    void ChapterBacklogRendered_Notification(ChapterStoryEventArgs eventArgs)
    {
        MyBeautyFactory.StoryPopupInitializer storyPopup = UIManager.onGetPanelReference(UiPanel.StoryPopup).
            GetComponent<MyBeautyFactory.StoryPopupInitializer>();
        // The character is looked up at the story popup's selected index; no chapter code check is
        // made here.
        GameObject character = storyPopup.GetCharacter(stepInfo.storyCharacterTag, storyPopup.selectedIndex);
        if(character!=null)
        {
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(character.GetComponent<RectTransform>(), arrowPositionCharacter, stepInfo.uiArrowData.scale, -90, TutorialUIController_MBF.HandAnimType.point_down);
        }
    }

    void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == UiPanel.StoryPopup)
        {
            // Closing the story popup rewinds to the step at this offset, if GetPrevStep finds
            // one.
            HospitalTutorialStep hospitalTutorialStep = GetPrevStep(INDICATOR_ON_HUD_CHARACTER);
            if (hospitalTutorialStep != null)
            {
                set.SetStep(hospitalTutorialStep, false, false);
            }
        }
    }
   
    void ChapterQuestTutorialStarted_Notification(ChapterStoryEventArgs eventArgs)
    {
        // Both the chapter code and the task index must match; starting a different task of the
        // same chapter keeps this step active.
        if (eventArgs.storyChapter.Code == GetTargetChapterCode() && eventArgs.taskIndex == stepInfo.chapterTaskIndex)
        {
            set.SetNextStep();
        }
    }

    void ChapterSummaryDialogueOpened_Notification(ChapterStoryEventArgs eventArgs)
    {
        if (eventArgs.storyChapter.Code == GetTargetChapterCode())
        {
            fromBacklog = eventArgs.fromBacklog;
            // Only this step tag makes the button bounce; every matching tag starts counting.
            if(stepInfo.StepTag == StepTag.josh_c1_task_1_start)
            {
                BouncingTutorialButton(true);
                StartCounting();
            }
            else
            {
                StartCounting();
            }
        }
    }

    string GetTargetChapterCode()
    {
        return stepInfo.TargetMachineTag;
    }

   
    public override void OnDestroy()
    {
        base.OnDestroy();
        ShowArrowTutorialButton(false, false);
        BouncingTutorialButton(false);
        NotificationCenter.Instance.ChapterSummaryDialogueOpened.Notification -= ChapterSummaryDialogueOpened_Notification;
        NotificationCenter.Instance.ChapterQuestTutorialStarted.Notification -= ChapterQuestTutorialStarted_Notification;
        NotificationCenter.Instance.ChapterBacklogRendered.Notification -= ChapterBacklogRendered_Notification;
        UIComponent.OnClosed -= UIComponent_OnClose;
    }

    void BouncingTutorialButton(bool bounce)
    {
        MyBeautyFactory.StoryPopupInitializer storyPopup = UIManager.onGetPanelReference(UiPanel.StoryPopup).
            GetComponent<MyBeautyFactory.StoryPopupInitializer>();

        MyBeautyFactory.DialoguePopupInitializer dialoguePopup = UIManager.onGetPanelReference(UiPanel.DialoguePopup).
            GetComponent<MyBeautyFactory.DialoguePopupInitializer>();

        // The task panel comes from the story popup when the dialogue was opened from the backlog,
        // and from the dialogue popup otherwise.
        GameObject taskPanel = fromBacklog ? storyPopup.GetTaskPanel(stepInfo.chapterTaskIndex) : dialoguePopup.GetTaskPanel(stepInfo.chapterTaskIndex); 

        // The lookup can stop at a missing panel, component or button; each null exits without
        // changing the button.
        if (taskPanel == null)
        {
            return;
        }

        MyBeautyFactory.QuestsTaskPanelUI taskPanelUI = taskPanel.GetComponent<MyBeautyFactory.QuestsTaskPanelUI>();
        if (taskPanelUI == null)
        {
            return;
        }

        ButtonUI tutorialButon = taskPanelUI.tutorialButton;
        if (tutorialButon == null)
        {
            return;
        }

        tutorialButon.SetBouncing(bounce);
        tutorialButon.SetBlinking(bounce);
    }

    /// <summary>
    /// The fromBacklog parameter hides the field of the same name; ShowDelayedIndicator passes the
    /// field.
    /// </summary>
    void ShowArrowTutorialButton(bool show, bool fromBacklog)
    {
        if (show)
        {
            MyBeautyFactory.StoryPopupInitializer storyPopup = UIManager.onGetPanelReference(UiPanel.StoryPopup).
                GetComponent<MyBeautyFactory.StoryPopupInitializer>();

            MyBeautyFactory.DialoguePopupInitializer dialoguePopup = UIManager.onGetPanelReference(UiPanel.DialoguePopup).
                GetComponent<MyBeautyFactory.DialoguePopupInitializer>();

            GameObject taskPanel = fromBacklog ? storyPopup.GetTaskPanel(stepInfo.chapterTaskIndex) : dialoguePopup.GetTaskPanel(stepInfo.chapterTaskIndex);
            if (taskPanel != null)
            {
                // Any index below 1 counts as top. Example: index 0 uses arrowPositionTaskBottom
                // with a fixed angle of 180, while index 1 uses arrowPositionTaskTop with the
                // configured arrow angle.
                bool isTop = stepInfo.chapterTaskIndex < 1;
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(taskPanel.GetComponent<RectTransform>(), isTop ? arrowPositionTaskBottom : arrowPositionTaskTop, stepInfo.uiArrowData.scale, isTop ? 180 : stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.point_down);
            }
        }
        else
        {
            HideUiIndicator();
        }
    }

    /// <summary>
    /// Shows the arrow on the task panel, using the source recorded when the summary dialogue
    /// opened.
    /// </summary>
    override protected void ShowDelayedIndicator()
    {
        ShowArrowTutorialButton(true, fromBacklog);
    }

}
