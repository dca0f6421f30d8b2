/// <summary>
/// Lazily created singleton holding the customization the player is editing before it is
/// confirmed: the spa name typed in so far, which HospitalCustomizationController stores in
/// GameState when the name is validated.
/// </summary>
public class HospitalCustomizationSynchronizer
{
    private static HospitalCustomizationSynchronizer instance;

    private string tempHospitalName = string.Empty;

    public static HospitalCustomizationSynchronizer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HospitalCustomizationSynchronizer();
            }
            return instance;
        }
    }

    public void SetTempHospitalName(string tempName)
    {
        tempHospitalName = tempName;
    }

    public string GetTempHospitalname()
    {
        return tempHospitalName;
    }
}
