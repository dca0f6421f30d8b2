/*
 * Reacts to the client card panel. Showing it starts a BASE_DELAY countdown that OnUpdate
 * decrements, and closing it advances the set. The medicine reference is parsed from
 * TargetMachineTag in PostShowStep. OnDestroy unsubscribes from both panel events and hides the UI
 * indicator.
 */
using MyBeautyFactory;

public class ClientCardBlinkMedicineStep : BaseTutorialStep {
	private readonly UnityEngine.Vector2 arrowPosition = new UnityEngine.Vector2(-50, -95);
	private MedicineRef med;
	private float delay;
	private const float BASE_DELAY = 1.5f;
	private bool checkUpdate = false;

	#region SubscribeToCompleteNotification
	protected override void SubscribeToCompleteNotification()
	{
		UIComponent.OnClose += UIComponent_OnClose;
		UIComponent.OnShow += UIComponent_OnShow;
	}

	/// <summary>
	/// Each time the card is shown, the 1.5 s countdown restarts.
	/// </summary>
	private void UIComponent_OnShow(UiPanel panel)
	{
		if (panel == UiPanel.ClientCardNew)
		{
			checkUpdate = true;
			delay = BASE_DELAY;
			StartBlinkMedicine();
		}
	}

	private void UIComponent_OnClose(UiPanel panel)
	{
		if (panel == UiPanel.ClientCardNew)
		{
			set.SetNextStep();
		}
	}
	#endregion

	#region PostShowStep
	protected override void PostShowStep()
	{
		med = MedicineRef.Parse(stepInfo.TargetMachineTag);
	}
	#endregion

	#region OnUpdate
	public override void OnUpdate()
	{
		if(!checkUpdate)
		{
			return;
		}

		// The countdown elapses once per showing; checkUpdate is cleared so OnUpdate returns early
		// afterwards.
		delay -= UnityEngine.Time.deltaTime;
		if(delay <= 0)
		{
			StartBlinkExitButton();
			checkUpdate = false;
		}
	}

	private void StartBlinkMedicine()
	{

	}

	private void StopBlinkingMedicine()
	{

	}

	private void StartBlinkExitButton()
	{

	}

	private void StopBlinkExitButton()
	{
		HideUiIndicator();
	}
	#endregion

	#region OnDestroy
	public override void OnDestroy()
	{
		StopBlinkingMedicine();
		StopBlinkExitButton();
		UIComponent.OnShow -= UIComponent_OnShow;
		UIComponent.OnClose -= UIComponent_OnClose;

		base.OnDestroy();
	}
	#endregion
}
