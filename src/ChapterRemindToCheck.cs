/*
 * Reminds the player to check a story character whose chapter is already open: the HUD arrow
 * returns only after enough experience has been earned since a baseline, and at most a fixed
 * number of times. Setup records the current experience as the baseline. It advances at once if
 * the player is already at requiredLevel, and otherwise subscribes to panel, level and experience
 * events. An experience gain sets couldArrowBeShow. Opening the story popup spends one reminder
 * and resets the baseline. Reaching exactly requiredLevel advances the step.
 */
using System.Collections.Generic;
using Hospital.Story;
using static Hospital.Story.StoryCharacter;
using MyBeautyFactory;
using UnityEngine;

public class ChapterRemindToCheck : BaseTutorialStep
{
    /// <summary>
    /// Experience baseline; reset each time a reminder is spent on opening the story popup.
    /// </summary>
    int currentExp;
    /// <summary>
    /// Gate for showing the arrow; set by enough experience gain and cleared when the story popup
    /// opens.
    /// </summary>
    bool couldArrowBeShow;

    int EXP_REMIND_VALUE = 15;
    
    int requiredLevel = 6;

    /// <summary>
    /// Number of reminders left; once it reaches 0, every show request hides instead.
    /// </summary>
    int showArrowLimit = 3;

    readonly Vector2 arrowPosition = new Vector2(100f, -65f);
    readonly Vector2 backlogArrowPosition = new Vector2(-335f, -60f);

    protected override void SubscribeToCompleteNotification()
    {
        currentExp = GameState.Get().ExperienceAmount;
        if (GameState.Get().actualLevel >= requiredLevel)
        {
            set.SetNextStep();
        }
        else
        {
            UIComponent.OnClosed += UIComponent_OnClosed;
            NotificationCenter.Instance.LevelReached.Notification += LevelReached_Notification;
            NotificationCenter.Instance.ExpAmountChanged.Notification += ExpAmountChanged_Notification;
            UIComponent.OnShow += UIComponent_OnShow;
        }
    }

    void ExpAmountChanged_Notification(ExpAmountChangedEventArgs eventArgs)
    {
        // Example: with a baseline of 100, the gate opens once experience reaches 115, because 115
        // - 15 >= 100. At 114 nothing happens.
        if (IsChapterOpen() && GameState.Get().ExperienceAmount - EXP_REMIND_VALUE >= currentExp)
        {
            couldArrowBeShow = true;
            ShowArrowOnCharacter(true);
        }
    }

    void QuestTutorialEnded_Notification(BaseNotificationEventArgs eventArgs)
    {
        if (IsChapterOpen())
        {
            ShowArrowOnCharacter(true);
        }
    }

    void QuestTutorialStarted_Notification(BaseNotificationEventArgs eventArgs)
    {
        ShowArrowOnCharacter(false);
    }

    void LevelReached_Notification(LevelReachedAndClosedEventArgs eventArgs)
    {
        // Only an event whose level equals requiredLevel advances the step; any other level,
        // higher or lower, is ignored.
        if (requiredLevel != eventArgs.level)
        {
            return;
        }
        NotificationCenter.Instance.LevelReached.Notification -= LevelReached_Notification;
        set.SetNextStep();
    }

    void UIComponent_OnShow(UiPanel panel)
    {
        if (panel == UiPanel.StoryPopup)
        {
            // Opening the story popup while the gate is open counts as one reminder used. The
            // baseline becomes the current experience, so another 15 must be earned before the
            // arrow can return. With the limit at 3, the third such opening brings it to 0.
            if (couldArrowBeShow)
            {
                currentExp = GameState.Get().ExperienceAmount;
                showArrowLimit--;
                couldArrowBeShow = false;
            }

            ShowArrowOnCharacter(false);
        }
    }

    /// <summary>
    /// Runs for any closed panel. It tries to show the arrow, but ShowArrowOnCharacter still
    /// requires the gate to be open and reminders to be left.
    /// </summary>
    void UIComponent_OnClosed(UiPanel panel)
    {
        MyBeautyFactory.StoryPopupInitializer storyPopup = UIManager.onGetPanelReference(UiPanel.StoryPopup).
            GetComponent<MyBeautyFactory.StoryPopupInitializer>();
        if (IsChapterOpen() && !storyPopup.gameObject.activeSelf && TutorialController_MBF.Instance.CurrentQuestTutorialSet == null)
        {
            ShowArrowOnCharacter(true);
        }
    }

    protected override void PostShowStep()
    {
        if (!FromSave && IsChapterOpen())
        {
            ShowArrowOnCharacter(true);
        }
    }

    /// <summary>
    /// True if any opened chapter belongs to this step's character; the chapter code is not
    /// compared.
    /// </summary>
    bool IsChapterOpen()
    {
        List<StoryChapter> allOpenedChapters = ReferenceHolder.Get().storyController.GetAllOpenedChapters();
        foreach (var item in allOpenedChapters)
        {
            if (item.ChapterCharacterTag == stepInfo.storyCharacterTag)
            {
                return true;
            }
        }

        return false;
    }
    string GetChapterCode()
    {
        return stepInfo.TargetMachineTag;
    }

    void ShowArrowOnCharacter(bool show)
    {
        // All three conditions must hold; any other call, including a show request, hides the
        // indicator.
        if (show && showArrowLimit > 0 && couldArrowBeShow)
        {
            MyBeautyFactory.HUDPanelUI hudPanel = UIManager.onGetPanelReference(UiPanel.MainUI).
            GetComponent<MyBeautyFactory.HUDPanelUI>();
            GameObject character = hudPanel.GetStaffScroll().GetCharacterGameObject(stepInfo.storyCharacterTag);
            if (character != null)
            {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(character.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, -90, TutorialUIController_MBF.HandAnimType.point_down);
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
        ShowArrowOnCharacter(false);
        UIComponent.OnClosed -= UIComponent_OnClosed;
        NotificationCenter.Instance.LevelReached.Notification -= LevelReached_Notification;
        NotificationCenter.Instance.ExpAmountChanged.Notification -= ExpAmountChanged_Notification;
        UIComponent.OnShow -= UIComponent_OnShow;
    }
}
