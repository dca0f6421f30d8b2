/// <summary>
/// Sent when a client has been cured.
/// </summary>
public class ClientCuredEventArgs : BaseNotificationEventArgs
{
    public ClientCuredEventArgs(string message = null) : base(message)
    {
    }
}
