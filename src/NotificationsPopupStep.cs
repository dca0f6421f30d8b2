/*
 * Opens the welcome popup once the step is shown and moves to the next step when that popup
 * closes. The close listener is removed on destroy.
 */
using UnityEngine;

public class NotificationsPopupStep : BaseTutorialStep
{
    public NotificationsPopupStep() : base()
    {
    }

    protected override void SubscribeToCompleteNotification()
    {
        UIComponent.OnClosed += UIComponent_OnClose;
    }

    private void UIComponent_OnClose(UiPanel panel)
	{
		if (panel == UiPanel.WelcomePopup)
		{
			set.SetNextStep();
		}
	}

	protected override void PostShowStep()
	{
		OpenWelcomePopup();
	}

	public override void OnDestroy()
	{
		UIComponent.OnClosed -= UIComponent_OnClose;
		base.OnDestroy();
	}

	private void OpenWelcomePopup()
	{
		UIManager.onShowPanel.Invoke(UiPanel.WelcomePopup);
	}
}
