/// <summary>
/// Base of every argument object sent through the notifiers of NotificationCenter and the other
/// notification centers. The optional message carries a free text, such as a save id or a
/// product id, that some listeners compare against.
/// </summary>
public class BaseNotificationEventArgs
{
    public readonly string message;

    public BaseNotificationEventArgs(string message = null)
    {
        this.message = message;
    }
}
