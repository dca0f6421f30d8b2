/*
 * Tutorial step on the client card panel. It points a UI arrow at the client action button and
 * advances when the treatment info button in the relax hut popup is clicked. That click also exits
 * the card. Closing the card otherwise sends the tutorial back to the step GetPrevStep returns for
 * index 0. Showing the card calls StartCounting. GetArrowDelay supplies the delay, and
 * ShowDelayedIndicator shows the arrow. If the card is already open when the step shows, the arrow
 * appears at once.
 */
using UnityEngine;

public class SendToBeautyRoomObjectStep : DelayedArrowTutorialStep
{
    /// <summary>
    /// Index passed to GetPrevStep to choose the step to return to when the card closes.
    /// </summary>
    private const int CLICK_ROTATABLE_OBJECT = 0;

    private readonly Vector2 arrowPosition = new Vector2(-150, 20);
    /// <summary>
    /// Delay in seconds returned by GetArrowDelay for the delayed arrow.
    /// </summary>
    private readonly float BASE_DELAY = 2;

    public SendToBeautyRoomObjectStep()
    {
    }

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.TreatemntInfoButtonClickedInRelaxHutPopup.Notification += this.TreatemntInfoButtonClickedInRelaxHutPopup_Notification;
        UIComponent.OnShowed += this.UIComponent_OnShowed;
        UIComponent.OnClosed += this.UIComponent_OnClose;
    }

    private void TreatemntInfoButtonClickedInRelaxHutPopup_Notification(BaseNotificationEventArgs eventArgs)
    {
        // The close handler is detached before cc.Exit(), so a card closing caused by this exit is
        // not taken as the player backing out.
        NotificationCenter.Instance.TreatemntInfoButtonClickedInRelaxHutPopup.Notification -= this.TreatemntInfoButtonClickedInRelaxHutPopup_Notification;
        UIComponent.OnClosed -= this.UIComponent_OnClose;

        MyBeautyFactory.ClientCardV3Initializer cc = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<MyBeautyFactory.ClientCardV3Initializer>();
        cc.Exit();

        set.SetNextStep();
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        // The player closed the card without clicking the treatment info button, so the tutorial
        // returns to the earlier step.
        if (panel == UiPanel.ClientCardNew)
        {
            HospitalTutorialStep prevStep = GetPrevStep(CLICK_ROTATABLE_OBJECT);
            if (prevStep != null)
            {
                set.SetStep(prevStep, false, false);
            }
        }
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if (panel == UiPanel.ClientCardNew)
        {
            StartCounting();
        }
    }

    protected override void PostShowStep()
    {
        MyBeautyFactory.ClientCardV3Initializer cc = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<MyBeautyFactory.ClientCardV3Initializer>();

        // Shows the arrow immediately when the card is already active, because
        // UIComponent_OnShowed will not fire for a panel that is already shown.
        if (cc.gameObject.activeSelf)
        {
            this.UpdateButtonState(true);
        }

        // Only this step tag gets a focus vignette over a fixed screen rect. OnDestroy closes the
        // vignette panel for every tag.
        if (this.stepInfo.StepTag == StepTag.level_6_client_card_info_visit)
        {
            ShowVignette(new Rect(540, -292, 410, 310), MyBeautyFactory.TutorialFocusVignetteAnimationCurveType.LargeScale);
        }
    }

    private void UpdateButtonState(bool enableEffect)
    {
        if (enableEffect)
        {
            this.ShowArrownOnSendButton();
        }
        else
        {
            this.HideUiIndicator();
        }
    }

    protected override float GetArrowDelay()
    {
        return BASE_DELAY;
    }

    private void ShowArrownOnSendButton()
    {
        MyBeautyFactory.ClientCardV3Initializer cc = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<MyBeautyFactory.ClientCardV3Initializer>();
        GameObject sendButton = cc.GetClientActionButton().gameObject;
        if (sendButton != null)
        {
            // Uses a fixed angle of 75 instead of the step's uiArrowData angle; the scale still
            // comes from the step data.
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(sendButton.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, 75, TutorialUIController_MBF.HandAnimType.point_down);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        this.UpdateButtonState(false);
        UIComponent.OnShowed -= this.UIComponent_OnShowed;
        UIComponent.OnClosed -= this.UIComponent_OnClose;

        NotificationCenter.Instance.TreatemntInfoButtonClickedInRelaxHutPopup.Notification -= this.TreatemntInfoButtonClickedInRelaxHutPopup_Notification;

        UIManager.onClosePanel(UiPanel.TutorialFocusVignette);
    }

    protected override void ShowDelayedIndicator()
    {
        this.UpdateButtonState(true);
    }
}
