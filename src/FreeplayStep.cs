/*
 * Waits until the player reaches the level stored in the step's machine tag with the level-up
 * screen closed. If that already holds, the step advances at once. Otherwise it listens for
 * level-reached notifications and hides the in-game popup whenever any panel other than the
 * tutorial avatar panel is shown.
 */
using UnityEngine;
using MyBeautyFactory;

public class FreeplayStep : BaseTutorialStep
{
	private int requiredLevel;

	protected override void SubscribeToCompleteNotification()
	{
		requiredLevel = int.Parse(stepInfo.TargetMachineTag);
		var levelUpController = UIManager.onGetPanelReference(UiPanel.LevelUpScreen)
			.GetComponent<LevelUpScreenController>();
		// Example: with level 5 required and the player at level 5 while the level-up screen is
		// still open, the step waits for the notification instead.
		if (GameState.Get().actualLevel >= requiredLevel && !levelUpController.gameObject.activeSelf)
		{
			set.SetNextStep();
		}
		else
		{
			NotificationCenter.Instance.LevelReached.Notification += LevelReachedAndClosed_Notification;
			UIComponent.OnShow += UIComponent_OnShow;
			UIComponent.OnClose += UIComponent_OnClosed;
		}
	}

	private void UIComponent_OnClosed(UiPanel panel)
	{
		if (panel != UiPanel.TutorialHudAvatarPanel)
		{
		}
	}

	private void UIComponent_OnShow(UiPanel panel)
	{
		if (panel != UiPanel.TutorialHudAvatarPanel)
		{
			TutorialUIController_MBF.Instance.HideInGamePopup();
		}
	}

	private void
		LevelReachedAndClosed_Notification(LevelReachedAndClosedEventArgs eventArgs)
	{
		// The required level or any higher level counts; lower levels do not advance.
		if (eventArgs.level < requiredLevel)
		{
			return;
		}

		NotificationCenter.Instance.LevelReached.Notification -= LevelReachedAndClosed_Notification;
		set.SetNextStep();
	}

	public override void OnDestroy()
	{
		NotificationCenter.Instance.LevelReached.Notification -= LevelReachedAndClosed_Notification;
		UIComponent.OnShow -= UIComponent_OnShow;
		UIComponent.OnClose -= UIComponent_OnClosed;
		base.OnDestroy();
	}
}
