/*
 * Guides the player from a chapter's intro to accepting that chapter. When the intro for the
 * target chapter appears, an arrow points at the start-chapter button. The arrow hides when the
 * start action fires for that chapter. Each backlog render points the arrow at this step's
 * character in the story popup. Closing the story popup sends the tutorial back to an earlier
 * step. Accepting the target chapter advances to the next step.
 */
using static Hospital.Story.StoryCharacter;
using MyBeautyFactory;
using System;
using UnityEngine;

public class ChapterStartStep : BaseTutorialStep
{
    /// <summary>
    /// Offset handed to GetPrevStep when the story popup closes.
    /// </summary>
    private const int GO_TO_PREV = 0;

    /// <summary>
    /// Arrow offset on the start-chapter button; the other two offsets are not used in this class.
    /// </summary>
    readonly Vector2 arrowPosition = new Vector2(-340f, -60f);
    readonly Vector2 arrowLeftPosition = new Vector2(-480f, -60f);
    readonly Vector2 arrowPositionCharacter = new Vector2(125f, -40f);

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.ChapterAccepted.Notification += ChapterAccepted_Notification;
        NotificationCenter.Instance.ChapterIntroShowed.Notification += ChapterIntoShowed_Notification;
        NotificationCenter.Instance.ChapterIntoStartAction.Notification += ChapterIntoStartAction_Notification;
        NotificationCenter.Instance.ChapterBacklogRendered.Notification += ChapterBacklogRendered_Notification;
        UIComponent.OnClose += UIComponent_OnClose;
    }

    void UIComponent_OnClose(UiPanel panel)
    {
        // Closing the story popup before acceptance rewinds to the earlier step, if one exists at
        // that offset.
        if (panel == UiPanel.StoryPopup)
        {
            HospitalTutorialStep hospitalTutorialStep = GetPrevStep(GO_TO_PREV);
            if (hospitalTutorialStep != null)
            {
                set.SetStep(hospitalTutorialStep, false, false);
            }
        }
    }

    /// <summary>
    /// No chapter code check is made, so every backlog render re-points the arrow. The character is
    /// looked up by this step's tag at the popup's selected index, and a null result shows nothing.
    /// </summary>
    void ChapterBacklogRendered_Notification(ChapterStoryEventArgs eventArgs)
    {
        MyBeautyFactory.StoryPopupInitializer storyPopup = UIManager.onGetPanelReference(UiPanel.StoryPopup).
            GetComponent<MyBeautyFactory.StoryPopupInitializer>();
        GameObject character = storyPopup.GetCharacter(stepInfo.storyCharacterTag, storyPopup.selectedIndex);
        if (character != null)
        {
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(character.GetComponent<RectTransform>(), arrowPositionCharacter, stepInfo.uiArrowData.scale, -90, TutorialUIController_MBF.HandAnimType.point_down);
        }
    }

    void ChapterIntoStartAction_Notification(ChapterStoryEventArgs eventArgs)
    {
        // Hides the button arrow once the start action fires for the target chapter; other
        // chapters leave it in place.
        if (eventArgs.storyChapter.Code == GetTargetChapterCode())
        {
            HideUiIndicator();
        }
    }

    void ChapterIntoShowed_Notification(ChapterStoryEventArgs eventArgs)
    {
        if (eventArgs.storyChapter.Code == GetTargetChapterCode())
        {
            MyBeautyFactory.ChapterPanelUI chapterPanel = UnityEngine.Object.FindObjectOfType<MyBeautyFactory.ChapterPanelUI>();
            if (chapterPanel != null)
            {
                GameObject startChapterButtonPanel = chapterPanel.startChapterButtonPanel;
                if (startChapterButtonPanel != null)
                {
                    // GetChild(0) needs the button panel to have at least one child.
                    GameObject startChapterButton = startChapterButtonPanel.transform.GetChild(0).gameObject;
                    if (startChapterButton != null)
                    {
                        TutorialUIController_MBF.Instance.ShowTutorialArrowUI(startChapterButton.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, 90, TutorialUIController_MBF.HandAnimType.point_down);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The target chapter code is stored in the step data's TargetMachineTag field.
    /// </summary>
    string GetTargetChapterCode()
    {
        return stepInfo.TargetMachineTag;
    }


    void ChapterAccepted_Notification(ChapterStoryEventArgs eventArgs)
    {
        if (eventArgs.storyChapter.Code == GetTargetChapterCode())
        {
            this.set.SetNextStep();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        NotificationCenter.Instance.ChapterAccepted.Notification -= ChapterAccepted_Notification;
        NotificationCenter.Instance.ChapterIntroShowed.Notification -= ChapterIntoShowed_Notification;
        NotificationCenter.Instance.ChapterIntoStartAction.Notification -= ChapterIntoStartAction_Notification;
        NotificationCenter.Instance.ChapterBacklogRendered.Notification -= ChapterBacklogRendered_Notification;
        UIComponent.OnClose -= UIComponent_OnClose;
    }


}
