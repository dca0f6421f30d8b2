/// <summary>
/// Sent when a syrup medicine has been collected into storage.
/// </summary>
public class SyrupCollectedEventArgs : BaseNotificationEventArgs
{
    public SyrupCollectedEventArgs(string message = null) : base(message)
    {
    }
}
