/*
 * Gates buying a service room by level: allowed from level 4 and refused below level 3. At level 3
 * it is allowed with no step info, or once the step id reaches hair_salon_open_shop.
 */
using UnityEngine;

public class ClickBuyServiceRoomCondition : BaseTutorialLinearCondition
{
	StepTag unlockStepTag = StepTag.hair_salon_open_shop;

	public ClickBuyServiceRoomCondition()
	{
	}

	public override bool IsFulfilled()
	{
		if (GameState.Get().actualLevel >= 4)
		{
			return true;
		}
		if (GameState.Get().actualLevel < 3)
		{
			return false;
		}

		if (stepInfo == null)
		{
			return true;
		}

		if (currentStepTagId >= (int)unlockStepTag)
		{
			return true;
		}

		return false;

	}
}
