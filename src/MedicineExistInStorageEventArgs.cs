/// <summary>
/// Sent after a medicine was put into storage: the medicine and how many the player now holds.
/// </summary>
public class MedicineExistInStorageEventArgs : BaseNotificationEventArgs
{
    public readonly MedicineRef medicine;
    public readonly int amount;

    public MedicineExistInStorageEventArgs(MedicineRef medicine, int amount, string message = null) : base(message)
    {
        this.medicine = medicine;
        this.amount = amount;
    }
}
