/*
 * Makes treatment speed ups cost diamonds except in the massage room during the level 6 speed up
 * and client card visit steps, where the speed up is free.
 */
using Hospital;
using System.Collections.Generic;
using UnityEngine;

public class SpeedUpTreatmentForDiamondsTutorialCondition : BaseTutorialLinearCondition
{
	private readonly Hospital.DiagRoomType diagRoomType;

	private readonly List<StepTag> speedUpForFreeSteps = new List<StepTag>
	{
		 StepTag.level_6_client_card_treatment_speed_up,
		 StepTag.level_6_client_card_info_visit
	};

	public SpeedUpTreatmentForDiamondsTutorialCondition(Hospital.DiagRoomType diagRoomType)
	{
		this.diagRoomType = diagRoomType;
	}

	public override bool IsFulfilled()
	{
		return !(speedUpForFreeSteps.Contains(currentStepTag) && diagRoomType == Hospital.DiagRoomType.Massage);
	}
}
