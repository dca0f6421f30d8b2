/*
 * Guides the player through curing a client: a hand over the tagged rotatable object on show, then
 * an arrow on the client action button while the client card is shown. A cured client advances the
 * set. Collecting the reward of the chapter named by the step's target tag sends it back to an
 * earlier step.
 */
using Hospital;
using System;
using UnityEngine;

public class CureClientStep : BaseTutorialStep
{
    private readonly Vector2 arrowPosition = new Vector2(0, 50);

    /// <summary>
    /// Passed to GetPrevStep when a matching chapter reward is collected.
    /// </summary>
    private const int SKIP_STEP = 0;

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.ClientCured.Notification += new NotificationCenter.Notifier<ClientCuredEventArgs>.EventHandler(ClientCured_Notification);
        UIComponent.OnShowed += new Action<UiPanel>(UIComponent_OnShowed);
        UIComponent.OnClose += new Action<UiPanel>(UIComponent_OnClose);
        NotificationCenter.Instance.ChapterRewardCollected.Notification += new NotificationCenter.Notifier<ChapterStoryEventArgs>.EventHandler(ChapterRewardCollected_Notification);
    }

    private void ChapterRewardCollected_Notification(ChapterStoryEventArgs eventArgs)
    {
        // Only a chapter whose code equals the target tag triggers the jump back; if GetPrevStep
        // returns null nothing changes.
        if (stepInfo.TargetMachineTag == eventArgs.storyChapter.Code)
        {
            HospitalTutorialStep prevStep = GetPrevStep(SKIP_STEP);
            if (prevStep != null)
            {
                set.SetStep(prevStep);
            }
        }
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        if (panel == UiPanel.ClientCardNew)
        {
            UpdateButtonState(false);
        }
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.ClientCardNew)
        {
            UpdateButtonState(true);
        }
    }

    protected override void PostShowStep()
    {
        // If the tag finds no object, null is passed straight on to the indicator call.
        RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(stepInfo.CameraTargetRotatableObjectTag);
        TutorialUIController_MBF.Instance.ShowIndictator(rotatableObject, TutorialUIController_MBF.HandAnimType.point_down);
    }

    private void ClientCured_Notification(ClientCuredEventArgs eventArgs)
    {
        HideInGameIndicator();
        // The handler unsubscribes itself before SetNextStep so a second cure notification cannot
        // advance the set again.
        NotificationCenter.Instance.ClientCured.Notification -= new NotificationCenter.Notifier<ClientCuredEventArgs>.EventHandler(ClientCured_Notification);

        set.SetNextStep();
    }

    private void UpdateButtonState(bool enableEffect)
    {
        if (enableEffect)
        {
            MyBeautyFactory.CustomerCardInitializer panelRef = UIManager.onGetPanelReference.Invoke(UiPanel.ClientCardNew).GetComponent<MyBeautyFactory.CustomerCardInitializer>();
            GameObject buttonGood = panelRef.GetClientActionButton().gameObject;
            // The arrow appears only when the card returns a client action button.
            if (buttonGood != null)
            {
                TutorialUIController_MBF.Instance.ShowTutorialArrowUI(buttonGood.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.point_down);
            }
        }
        else
        {
            HideUiIndicator();
        }
    }

    public override void OnDestroy()
    {
        // Both pointers are hidden after the base cleanup, and all four handlers are removed.
        base.OnDestroy();
        HideInGameIndicator();

        UpdateButtonState(false);

        UIComponent.OnShowed -= new Action<UiPanel>(UIComponent_OnShowed);
        NotificationCenter.Instance.ClientCured.Notification -= new NotificationCenter.Notifier<ClientCuredEventArgs>.EventHandler(ClientCured_Notification);
        UIComponent.OnClose -= new Action<UiPanel>(UIComponent_OnClose);
        NotificationCenter.Instance.ChapterRewardCollected.Notification -= new NotificationCenter.Notifier<ChapterStoryEventArgs>.EventHandler(ChapterRewardCollected_Notification);
    }
}
