/// <summary>
/// Sent when an amount of resources the player holds has changed.
/// </summary>
public class ResourceAmountChangedEventArgs : BaseNotificationEventArgs
{
    public ResourceAmountChangedEventArgs(string message = null) : base(message)
    {
    }
}
