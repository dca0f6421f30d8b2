/*
 * Points an arrow at a story character's entry in the main HUD staff scroll, and advances the set
 * when that character's history is opened. The arrow is drawn when the step is shown and again on
 * each HUD character refresh.
 */
using MyBeautyFactory;
using UnityEngine;

public class ChapterOpenFromMainUIStep : BaseTutorialStep
{
    readonly Vector2 arrowPosition = new Vector2(110f, -60f);

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.CharacterHistoryOpened.Notification += CharacterHistoryOpened_Notification;
        NotificationCenter.Instance.HUDCharactersRefreshed.Notification += HUDCharactersRefreshed_Notification;
    }

    private void HUDCharactersRefreshed_Notification(BaseNotificationEventArgs eventArgs)
    {
        // The arrow is redrawn on every refresh so it is anchored again to whatever object
        // GetCharacterGameObject returns afterwards.
        ShowArrowOnCharacter(true);
    }

    void CharacterHistoryOpened_Notification(ChapterStoryCharacterEventArgs eventArgs)
    {
        if (eventArgs.characterTag == stepInfo.storyCharacterTag)
        {
            set.SetNextStep();
            // The handler is removed right after advancing, so a repeated notification cannot call
            // SetNextStep again, and the later removal in OnDestroy does nothing.
            NotificationCenter.Instance.CharacterHistoryOpened.Notification -= CharacterHistoryOpened_Notification;
        }
    }

    protected override void PostShowStep()
    {
        ShowArrowOnCharacter(true);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        ShowArrowOnCharacter(false);
        NotificationCenter.Instance.CharacterHistoryOpened.Notification -= CharacterHistoryOpened_Notification;
        NotificationCenter.Instance.HUDCharactersRefreshed.Notification -= HUDCharactersRefreshed_Notification;
    }

    private void ShowArrowOnCharacter(bool show)
    {
        if (show)
        {
            HUDPanelUI popupURef = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();
            var characterGameObject = popupURef.GetStaffScroll().GetCharacterGameObject(stepInfo.storyCharacterTag);
            if (characterGameObject != null)
            {
                // The angle comes from the step data here, rather than from a fixed value as in
                // the other arrow calls.
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(characterGameObject.GetComponent<RectTransform>(), arrowPosition,
                                                   stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.point_down);
            }
        }
        else
        {
            HideUiIndicator();
        }
    }
}
