/// <summary>
/// Tutorial step whose condition is met only after a service hover has closed and, at some later
/// check, the UI stack is empty and IsActive() returns false. The hover-closed notification sets a
/// flag and unsubscribes itself. It and every OnClosed event rerun the check, which unsubscribes
/// from OnClosed once it passes. The step subscribes to no completion notification of its own.
/// </summary>
public class CloseServiceHoverConditionalFullscreenStep : BaseTutorialStep
{
    bool serviceHoverClosed = false;

    protected override bool HasCondition()
    {
        return true;
    }

    protected override void SubscribeToConditionNotification()
    {
        NotificationCenter.Instance.ServiceHoverClosed.Notification += ServiceHoverClosed_Notification;
        UIComponent.OnClosed += UIComponent_OnClosedd;
    }

    void UIComponent_OnClosedd(UiPanel panel)
    {
        CheckCondition();
    }

    void ServiceHoverClosed_Notification(ServiceHoverClosedEventArgs eventArgs)
    {
        serviceHoverClosed = true;
        NotificationCenter.Instance.ServiceHoverClosed.Notification -= ServiceHoverClosed_Notification;

        CheckCondition();
    }

    void CheckCondition()
    {
        if (serviceHoverClosed && IsAnyPopupNotOpened()) {
            UIComponent.OnClosed -= UIComponent_OnClosedd;
            SetConditionFulified();
        }
    }

    bool IsAnyPopupNotOpened()
    {
        // Both parts must hold, so a hover that closes while another popup is still stacked waits
        // for that popup's OnClosed event.
        return UIManager.isStackEmpty() && !this.IsActive();
    }

    protected override void SubscribeToCompleteNotification()
    {
    }

    public override void OnDestroy ()
    {
        base.OnDestroy();

        NotificationCenter.Instance.ServiceHoverClosed.Notification -= ServiceHoverClosed_Notification;
        UIComponent.OnClosed -= UIComponent_OnClosedd;
    }
}
