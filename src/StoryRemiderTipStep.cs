/*
 * Reminds the player to open a story character when they hold none of three medicines. A 45 second
 * countdown runs while the cure count of every one of them is zero. When it ends, a hand points at
 * the character in the HUD staff scroll. Holding any of the medicines, or opening that character's
 * history, hides the hand again. The step advances when the opened story chapter whose Code equals
 * stepInfo.CameraTargetRotatableObjectTag reports its tasks completed.
 */
using Hospital;
using MyBeautyFactory;
using Hospital.Story;
using System.Collections.Generic;
using UnityEngine;

public class StoryRemiderTipStep : DelayedArrowTutorialStep
{

    private readonly Vector2 arrowPosition = new Vector2(100, -65);

    /// <summary>
    /// Set once the hand has actually been placed; from then on neither handler starts the
    /// countdown again. It is reset only when the step subscribes.
    /// </summary>
    bool arrowShown;

    private float DELAY_IN_SECONDS = 45f;

    /// <summary>
    /// The medicines HaveNoSpecficMedicines checks; a cure count above zero for any one of them
    /// counts as holding medicine.
    /// </summary>
    List<MedicineRef> meds = new List<MedicineRef> { MedicineRef.Parse("BaseElixir(1)"), MedicineRef.Parse("BaseElixir(10)"), MedicineRef.Parse("Syrop(1)") };
    protected override void SubscribeToCompleteNotification()
    {

        arrowShown = false;

        // Only the ella_chapter_hint_lvl4 step makes the info carousel button visible.
        if(stepInfo.StepTag == StepTag.ella_chapter_hint_lvl4)
        {
            UpadeInfoCarouselButtonVisibility(true); 
        }

        if (HaveNoSpecficMedicines(meds))
        {
            StartCounting();
        }

        NotificationCenter.Instance.ResourceAmountChanged.Notification += ResourceAmountChanged_Notification;
        NotificationCenter.Instance.CharacterHistoryOpened.Notification += CharacterHistoryOpened_Notification;
        StoryNotificationCenter.Instance.story.Update += Story_Update;
    }

    /// <summary>
    /// A non-null chapter is replaced by the opened chapter matching the step's code, whatever was
    /// passed in. A null chapter, or no matching opened chapter, does nothing.
    /// </summary>
    void Story_Update(StoryChapter chapter = null)
    {

        if(chapter != null)
        {
            chapter = null;
            foreach (var item in ReferenceHolder.Get().storyController.GetAllOpenedChapters())
            {
                if (item.Code.Equals(stepInfo.CameraTargetRotatableObjectTag))
                {
                    chapter = item;
                    break;
                }
            }
        }

        if (chapter == null) return;

        if(chapter.IsChapterTasksCompleted()) set.SetNextStep();

    }

    private void CharacterHistoryOpened_Notification(ChapterStoryCharacterEventArgs eventArgs)
    {
        // Opening the step's character stops the countdown and starts it again only if the player
        // still has none of the medicines and the hand was never shown; the hand is then hidden.
        if(eventArgs.characterTag == stepInfo.storyCharacterTag)
        {
            StopCounting();

            if (HaveNoSpecficMedicines(meds) && !arrowShown)
            {
                StartCounting();
            }

            ShowArrowOnCharacter(false);
        }
    }

    private void ResourceAmountChanged_Notification(ResourceAmountChangedEventArgs eventArgs)
    {
        // Every resource change re-checks the medicines. With none held and no hand shown yet, the
        // countdown starts if it is not already running. Otherwise it stops and the hand is
        // hidden.
        if (HaveNoSpecficMedicines(meds) && !arrowShown)
        {
            if (!IsCounting()) StartCounting();
        }
        else
        {
            StopCounting();
            ShowArrowOnCharacter(false);
        }

    }

    /// <summary>
    /// Returns true for an empty list and false at the first medicine with a positive cure count.
    /// </summary>
    private bool HaveNoSpecficMedicines(List<MedicineRef> _meds)
    {
        foreach (var item in _meds)
        {
            int cureCount = GameState.Get().GetCureCount(item);
            if (cureCount > 0)
            {
                return false;
            }
        }
        return true;
    }

    private void ShowArrowOnCharacter(bool show)
    {
        if (show)
        {
            GameObject mainUIGO = UIManager.onGetPanelReference(UiPanel.MainUI);
            HUDPanelUI hudUI = mainUIGO.GetComponent<HUDPanelUI>();
            GameObject characterGO = hudUI.GetStaffScroll().GetCharacterGameObject(stepInfo.storyCharacterTag);
            // arrowShown becomes true only when the character's GameObject is found.
            if (characterGO != null)
            {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(characterGO.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, -90, TutorialUIController_MBF.HandAnimType.point_down, -1);
                arrowShown = true;
            }
        }
        else
        {
            // Hiding leaves arrowShown unchanged.
            HideUiIndicator();
        }

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        ShowArrowOnCharacter(false);
        NotificationCenter.Instance.ResourceAmountChanged.Notification -= ResourceAmountChanged_Notification;
        NotificationCenter.Instance.CharacterHistoryOpened.Notification -= CharacterHistoryOpened_Notification;
        StoryNotificationCenter.Instance.story.Update -= Story_Update;
    }

    protected override float GetArrowDelay()
    {
        return DELAY_IN_SECONDS;
    }

    protected override void ShowDelayedIndicator()
    {
        ShowArrowOnCharacter(true);
    }
}
