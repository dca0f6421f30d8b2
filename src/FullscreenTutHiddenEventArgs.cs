/// <summary>
/// Sent when a fullscreen tutorial dialog has been hidden.
/// </summary>
public class FullscreenTutHiddenEventArgs : BaseNotificationEventArgs
{
    public FullscreenTutHiddenEventArgs(string message = null) : base(message)
    {
    }
}
