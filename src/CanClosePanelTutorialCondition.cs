public class CanClosePanelTutorialCondition : BaseTutorialLinearCondition
{
	private readonly UiPanel panel;

	public CanClosePanelTutorialCondition(UiPanel panel)
	{
		this.panel = panel;
	}

	public override bool IsFulfilled()
	{
		// Other panels always close.
		if (panel == UiPanel.ServicePopup) // Close service popup is not allowed when user is in massage room after activation first treatment
		{
			return !(currentStepTag == StepTag.level_6_client_card_treatment_speed_up);
		}
		return true;
	}
}
