/// <summary>
/// Carries the medicine whose production has just started.
/// </summary>
public class ProductionStartedEventArgs : BaseNotificationEventArgs
{
    public readonly MedicineRef medicine;

    public ProductionStartedEventArgs(MedicineRef medicine, string message = null) : base(message)
    {
        this.medicine = medicine;
    }
}
