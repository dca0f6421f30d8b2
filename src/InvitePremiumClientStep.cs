/*
 * Tutorial step built around the service popup's invite button. An arrow points at the popup's
 * backToSuiteButton, and any ClientToQueueAdded notification advances the tutorial. The condition
 * check waits until the ServicePopup is visible, then reads the client in its portrait. A client
 * whose wave type is DiagRoomType.Default makes the step skip straight to the next one; otherwise
 * the condition is fulfilled.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class InvitePremiumClientStep : BaseTutorialStep
{
    /// <summary>
    /// Offset of the arrow from the button, passed to ShowTutorialArrowUI together with the step's
    /// arrow scale and the fixed -135 argument.
    /// </summary>
    private readonly Vector2 arrowPosition = new Vector2(130, -120);
    
    protected override void SubscribeToCompleteNotification()
    {
        ShowArrowOnPremiumClientInviteSection(true);
    }
    
    private bool IsSpecificClientAlreadyInTreatment()
    {
        // Each missing link in the portrait, data and character-info chain yields false, so an
        // unreadable portrait counts as not in treatment.
        ServiceCustomerPortraitController customerPortrait = GetCustomerPortrait();
        if (customerPortrait == null)
            return false;

        ServiceCustomerPortraitData customerPortraitData = customerPortrait.data;
        if (customerPortraitData == null)
            return false;

        HospitalCharacterInfo hospitalCharacterInfo = customerPortraitData.customerInfo;
        if (hospitalCharacterInfo == null)
            return false;

        return hospitalCharacterInfo.GetClientWaveType() == DiagRoomType.Default;
    }
    
    private ServiceCustomerPortraitController GetCustomerPortrait()
    {
        ServiceHoverUI hoverUI = UIManager.onGetPanelReference(UiPanel.ServicePopup)
            .GetComponent<ServiceHoverUI>();
        return hoverUI.GetCustomerPanelController().GetCustomerPortrait();
    }

    protected override void SubscribeToConditionNotification()
    {
        NotificationCenter.Instance.ClientToQueueAdded.Notification += 
            ClientToQueueAdded_Notification;

        ServiceHoverUI hoverUI = UIManager.onGetPanelReference(UiPanel.ServicePopup)
            .GetComponent<ServiceHoverUI>();

        // A hidden or missing popup defers the check to the next OnShowed for ServicePopup; that
        // handler stays attached until OnDestroy, so every later showing re-runs the check.
        if (hoverUI == null || !hoverUI.gameObject.activeSelf)
            UIComponent.OnShowed += UIComponent_OnShowed;
        else
            CheckCondition();
    }

    private void UIComponent_OnShowed(UiPanel panel)
    {
        if(panel == UiPanel.ServicePopup)
            CheckCondition();
    }

    private void CheckCondition()
    {
        if (IsSpecificClientAlreadyInTreatment())
            currentStep.SetNextStep();
        else
            SetConditionFulified();
    }

    private void ClientToQueueAdded_Notification(SendClientToBeautyRoomEventArgs eventArgs)
    {
        // Any client added to the queue advances the step; the event arguments are not examined.
        currentStep.SetNextStep();
    }

    protected override void PostShowStep()
    {
    }

    private void ShowArrowOnPremiumClientInviteSection(bool show)
    {
        if (show)
        {
            ServiceHoverUI hoverUi = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverUI>();
            if (hoverUi == null)
                return;

            ButtonUI inviteButton = hoverUi.backToSuiteButton;
            if (inviteButton == null)
                return;

            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(inviteButton.GetComponent<RectTransform>(), arrowPosition,
                                         this.stepInfo.uiArrowData.scale,
                                         -135, TutorialUIController_MBF.HandAnimType.point_down);
        }
        else
            HideUiIndicator();
    }

    protected override bool HasCondition()
    {
        return true;
    }
    
    public override void OnDestroy()
    {
        // Passing false routes to HideUiIndicator, removing the arrow before the handlers are
        // detached.
        ShowArrowOnPremiumClientInviteSection(false);
        UIComponent.OnShowed -= UIComponent_OnShowed;
        NotificationCenter.Instance.ClientToQueueAdded.Notification -= ClientToQueueAdded_Notification;
        base.OnDestroy();
    }
}
