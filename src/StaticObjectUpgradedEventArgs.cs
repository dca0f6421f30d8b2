/// <summary>
/// Sent when a static object of the map has been upgraded.
/// </summary>
public class StaticObjectUpgradedEventArgs : BaseNotificationEventArgs
{
    public StaticObjectUpgradedEventArgs(string message = null) : base(message)
    {
    }
}
