/*
 * Holds a tutorial step back until the player reaches a level and experience threshold read from
 * the step's tag fields. The check runs once on subscribe and, if it fails, again on every
 * experience change until it passes; the handler then unsubscribes itself.
 */
using Hospital;

public class ExpConditionalFullscreenStep : BaseTutorialStep
{
	private int requiredLevel;
	private int requiredExp;

	protected void SetUpData()
	{
		// Both tag fields are reused as numbers: the camera tag holds the level and the machine
		// tag the experience.
		requiredLevel = int.Parse(stepInfo.CameraTargetRotatableObjectTag);
		requiredExp = int.Parse(stepInfo.TargetMachineTag);
	}

	protected override void SubscribeToCompleteNotification()
	{
	}

	protected override void SubscribeToConditionNotification()
	{
		SetUpData();
		// Example with level 6 and 50 exp required: level 7 passes, level 6 with 49 fails, and
		// level 6 with 50 passes.
		if (GameState.Get().actualLevel > requiredLevel ||
		    GameState.Get().actualLevel == requiredLevel && GameState.Get().ExperienceAmount >= requiredExp)
		{
			SetConditionFulified();
		}
		else
		{
			NotificationCenter.Instance.ExpAmountChanged.Notification += ExpAmountChanged_Notification;
		}
	}

	protected void ExpAmountChanged_Notification(ExpAmountChangedEventArgs eventArgs)
	{
		if (eventArgs.level > requiredLevel ||
		    eventArgs.level == requiredLevel && eventArgs.expOnLevel >= requiredExp)
		{
			NotificationCenter.Instance.ExpAmountChanged.Notification -= ExpAmountChanged_Notification;
			SetConditionFulified();
		}
	}

	protected override bool HasCondition()
	{
		return true;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		NotificationCenter.Instance.ExpAmountChanged.Notification -= ExpAmountChanged_Notification;
	}
}
