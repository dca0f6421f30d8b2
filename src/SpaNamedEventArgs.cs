/// <summary>
/// Sent when the player has named the spa; spaName is the name chosen.
/// </summary>
public class SpaNamedEventArgs : BaseNotificationEventArgs
{
    public readonly string spaName;

    public SpaNamedEventArgs(string spaName, string message = null) : base(message)
    {
        this.spaName = spaName;
    }
}
