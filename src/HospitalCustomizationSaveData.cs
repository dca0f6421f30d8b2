/// <summary>
/// Saved customization state: floor colour names and current and previous sign names.
/// </summary>
public class HospitalCustomizationSaveData
{
	public string currentHospitalFloorColorName;

	public string currentLaboratoryFloorColorName;

	public string currentSignName;

	private string lastRetrievedSign;

	public string previousSignName;
}
