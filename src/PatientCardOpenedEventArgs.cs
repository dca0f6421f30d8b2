/// <summary>
/// Carries the character info of the client the event is about (diagnosis or service ended,
/// destination reached). info may be null when the client has none.
/// </summary>
public class PatientCardOpenedEventArgs : BaseNotificationEventArgs
{
    public readonly HospitalCharacterInfo info;

    public PatientCardOpenedEventArgs(HospitalCharacterInfo info, string message = null) : base(message)
    {
        this.info = info;
    }
}
