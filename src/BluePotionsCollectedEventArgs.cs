/// <summary>
/// Carries the medicine a production event is about (started, ended, collected).
/// </summary>
public class BluePotionsCollectedEventArgs : BaseNotificationEventArgs
{
    public readonly MedicineRef medicine;

    public BluePotionsCollectedEventArgs(MedicineRef medicine, string message = null) : base(message)
    {
        this.medicine = medicine;
    }
}
