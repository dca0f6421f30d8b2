using SimpleUI;

/// <summary>
/// Sent when a hover opens or closes; HoverType says which kind of hover it was.
/// </summary>
public class HoverNotificationEventArgs : BaseNotificationEventArgs
{
    public readonly HoverType HoverType;

    public HoverNotificationEventArgs(HoverType hoverType, string message = null) : base(message)
    {
        HoverType = hoverType;
    }
}
