/*
 * Limits clicks on flora production machines during the clay and orchard tutorial steps; it is
 * built on the non-linear base condition.
 */
using Hospital;

public class RotatableClickEnabledTutorialCondition : BaseTutorialNonLinearCondition
{
	private readonly Hospital.RotatableObject rotatable;

	public RotatableClickEnabledTutorialCondition(Hospital.RotatableObject rotatable)
	{
		this.rotatable = rotatable;
	}

	public override bool IsFulfilled()
	{
		if (currentStepTag == StepTag.start_clay_collect || currentStepTag == StepTag.open_clay_hover)
		{
			if (rotatable is Hospital.FloraProductionMachine)
			{
				if (rotatable.Tag == "MineralClay")
				{
					// During the clay steps only the MineralClay machine at tile (85, 128) stays
					// clickable; other rotatables are not affected.
					if (rotatable.position != new IsoEngine.Vector2i(85, 128))
					{
						return false;
					}
				}
			}
		}
		if (currentStepTag == StepTag.open_orchard_hover || currentStepTag == StepTag.start_tree_grow)
		{
			if (rotatable is Hospital.FloraProductionMachine)
			{
				if (rotatable.Tag == "TreePlaceHolder")
				{
					// The orchard steps apply the same rule to the TreePlaceHolder machine at (76,
					// 43).
					if (rotatable.position != new IsoEngine.Vector2i(76, 43))
					{
						return false;
					}
				}
			}
		}
		return true;
	}
}
