/// <summary>
/// Pairs a medicine reference with the amount of it donated.
/// </summary>
public struct ProvidedMedicineInfo
{
    public MedicineRef medicine;
    public int donatedAmount;
}
