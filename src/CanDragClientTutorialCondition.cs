/*
 * Decides whether a client can be dragged, from the tutorial step, the client's info and the
 * diagnostic room type given at construction.
 */
using Hospital;

public class CanDragClientTutorialCondition : BaseTutorialLinearCondition
{
	private readonly HospitalCharacterInfo info;
	private readonly Hospital.DiagRoomType diagRoomType;

	public CanDragClientTutorialCondition(HospitalCharacterInfo info, Hospital.DiagRoomType diagRoomType)
	{
		this.info = info;
		this.diagRoomType = diagRoomType;
	}

	public override bool IsFulfilled()
	{
		if (currentStepTag == StepTag.level_6_treatment_premium_info)
		{
			// During the premium info step only the client whose ID is 100 may be dragged.
			return info.ID == 100;
		}
		else if (currentStepTag == StepTag.massage_add_to_queue_1 &&
			diagRoomType == Hospital.DiagRoomType.Massage)
		{
			// In the first massage queue step only the first client of wave 1 (index 0) may be
			// dragged to massage.
			return info.WaveNumber == 1 && info.ClientInWaveNumber == 0;
		}
		else if (currentStepTag == StepTag.level_6_client_card_treatment_speed_up ||
			currentStepTag == StepTag.level_6_tap_relax_zone) // Drag is not allowed when user is in massage room after activation first treatment
		{
			// Only the massage room is blocked here; other room types fall through to true.
			if (diagRoomType == Hospital.DiagRoomType.Massage)
			{
				return false;
			}
		}
		return true;
	}
}
