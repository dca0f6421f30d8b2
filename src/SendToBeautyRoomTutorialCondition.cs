/// <summary>
/// Sends a client to the beauty room freely from level 4. Below that it reads the patient's room
/// tag and that room's randomized counter, then checks whether a beauty pack exists for the
/// previous counter value.
/// </summary>
public class SendToBeautyRoomTutorialCondition : BaseTutorialLinearCondition
{
	private readonly HospitalCharacterInfo info;

	public SendToBeautyRoomTutorialCondition(HospitalCharacterInfo info)
	{
		this.info = info;
	}

	public override bool IsFulfilled()
	{
		if (GameState.Get().actualLevel >= 4)
		{
			return true;
		}
		var patient = info.GetComponent<IHospitalPatient>();
		var relaxRoomRandomizedCounter = GameState.Get().GetRelaxRoomRandomizedCounter(patient.GetRoom().Tag);
		// A counter of 1 looks up index 0; a non-null pack means the relax gift has already been
		// shown once.
		var relaxGiftWasShownAtLeastOnce = TutorialController_MBF.Instance.Database.GetBeautyPack(relaxRoomRandomizedCounter - 1, patient.GetRoom().Tag) != null;

		if (!relaxGiftWasShownAtLeastOnce)
		{
			return true;
		}
		switch (patient.GetRoom().Tag)
		{
			case "RelaxRoom9":
				if (relaxRoomRandomizedCounter == 1 || relaxRoomRandomizedCounter == 2 || relaxRoomRandomizedCounter == 3)
					return true;
				break;
			case "RelaxRoom3": return true;
		}
		return true;
	}
}
