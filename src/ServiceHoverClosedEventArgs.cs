using Hospital;

/// <summary>
/// Sent when a service hover closes, with the type of its room (Blank when it had none).
/// </summary>
public class ServiceHoverClosedEventArgs : BaseNotificationEventArgs
{
    public readonly DiagRoomType roomType;

    public ServiceHoverClosedEventArgs(DiagRoomType roomType, string message = null) : base(message)
    {
        this.roomType = roomType;
    }
}
