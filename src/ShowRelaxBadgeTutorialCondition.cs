/// <summary>
/// Always shows TreatmentFinished badges, while any other badge type waits until the step id
/// reaches 10690.
/// </summary>
public class ShowRelaxBadgeTutorialCondition : BaseTutorialLinearCondition
{
	private readonly BadgeSystem.BadgeType badgeType;

	public ShowRelaxBadgeTutorialCondition(BadgeSystem.BadgeType badgeType)
	{
		this.badgeType = badgeType;
	}

	public override bool IsFulfilled()
	{
		if (badgeType == BadgeSystem.BadgeType.TreatmentFinished)
		{
			return true;
		}
		return currentStepTagId >= 10690;
	}
}
