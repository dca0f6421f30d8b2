/*
 * Waits for the player to return home from a visit. If the player is not visiting when the step
 * subscribes, the set advances immediately. Otherwise PostShowStep arms a BASE_TIME countdown,
 * which OnUpdate decrements by frame delta time; the countdown fires once and puts an arrow on the
 * HUD home button. OnDestroy hides that arrow.
 */
using MyBeautyFactory;
using Hospital;

public class ClickHomeButtonStep : BaseTutorialStep
{
	private float timer;
	private readonly float BASE_TIME = 5.0f;
	private bool checkingTimer = false;

	private readonly UnityEngine.Vector2 arrowPosition = new UnityEngine.Vector2(-90f, 30);
	private bool IsVisiting = false;

	#region SubscribeToCompleteNotification
	protected override void SubscribeToCompleteNotification()
	{
		// Captured once here; PostShowStep relies on this value to decide whether to start the
		// timer.
		IsVisiting = VisitingController.Instance.IsVisiting;
		if (!IsVisiting)
		{
			set.SetNextStep();
		}
	}
	#endregion

	#region PostShowStep
	protected override void PostShowStep()
	{
		if (IsVisiting)
		{
			timer = BASE_TIME;
			checkingTimer = true;
		}
	}
	#endregion

	#region OnUpdate
	public override void OnUpdate()
	{
		if (checkingTimer)
		{
			// Example: with 5 s at 60 fps the arrow appears after about 300 frames; checkingTimer
			// is then cleared so it is shown only once.
			timer -= UnityEngine.Time.deltaTime;
			if (timer <= 0)
			{
				UpdateIndicatorVisibility(true);
				checkingTimer = false;
			}
		}
	}
	#endregion

	#region OnDestroy
	public override void OnDestroy()
	{
		UpdateIndicatorVisibility(false);

		base.OnDestroy();
	}
	#endregion

	#region UpdateIndicatorVisibility
	private void UpdateIndicatorVisibility(bool show)
	{
		if (show)
		{
			HUDPanelUI hud = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();
			// A fixed 45 angle is used instead of the step's configured arrow angle.
			TutorialUIController_MBF.Instance.ShowTutorialArrowUI(hud.GetHomeButton().GetComponent<UnityEngine.RectTransform>(), arrowPosition,
				stepInfo.uiArrowData.scale, 45.0f, TutorialUIController_MBF.HandAnimType.point_down);
		}
		else
		{
			HideUiIndicator();
		}
	}
	#endregion
}
