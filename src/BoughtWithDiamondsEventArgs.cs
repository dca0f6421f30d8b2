/// <summary>
/// Sent when something was paid for with diamonds (a speed-up, a production).
/// </summary>
public class BoughtWithDiamondsEventArgs : BaseNotificationEventArgs
{
    public BoughtWithDiamondsEventArgs(string message = null) : base(message)
    {
    }
}
