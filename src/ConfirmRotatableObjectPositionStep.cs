/*
 * Points an arrow at the rotate popup's accept button and advances once the tagged object's
 * placement is confirmed. Closing the rotate popup instead ends the whole set, clearing its
 * current step first.
 */
using System;
using UnityEngine;

public class ConfirmRotatableObjectPositionStep : BaseTutorialStep
{
    private readonly Vector2 arrowPosition = new Vector2(0, 0);

    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.ConfirmBuilding.Notification += new NotificationCenter.Notifier<RotationNotificationEventArgs>.EventHandler(ConfirmBuilding_Notification);
        UIComponent.OnClose += new Action<UiPanel>(UIComponent_OnClose);
    }

    private void UIComponent_OnClose(UiPanel panel)
    {
        // Any close of RotateUI ends the set, so this step never returns to an earlier one.
        if (panel == UiPanel.RotateUI)
        {
            set.CurrentStep = null;
            set.OnTutorialEnded();
        }
    }

    private void ConfirmBuilding_Notification(RotationNotificationEventArgs eventArgs)
    {
        // Confirms of objects with another tag leave the step waiting.
        if (eventArgs.Rotation.infos.Tag == stepInfo.CameraTargetRotatableObjectTag)
        {
            set.SetNextStep();
        }
    }

    protected override void PostShowStep()
    {
        EffectConfirmButton(true);
    }

    public override void OnDestroy()
    {
        // The arrow is hidden before the handlers are removed, so none outlives the step.
        EffectConfirmButton(false);
        NotificationCenter.Instance.ConfirmBuilding.Notification -= new NotificationCenter.Notifier<RotationNotificationEventArgs>.EventHandler(ConfirmBuilding_Notification);
        UIComponent.OnClose -= new Action<UiPanel>(UIComponent_OnClose);
        base.OnDestroy();
    }

    private void EffectConfirmButton(bool enable)
    {
        if (enable)
        {
            RotatePopup rotatePopup = UIManager.onGetPanelReference.Invoke(UiPanel.RotateUI).GetComponent<RotatePopup>();
            TutorialUIController_MBF.Instance.ShowTutorialArrowUI(rotatePopup.acceptButton.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, TutorialUIController_MBF.HandAnimType.point_down);
        }
        else
        {
            HideUiIndicator();
        }
    }
}
