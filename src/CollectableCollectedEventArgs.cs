using Hospital;

/// <summary>
/// Sent when a collectable is collected; rObj is the object it came from, or null when the
/// sender does not name one.
/// </summary>
public class CollectableCollectedEventArgs : BaseNotificationEventArgs
{
    public readonly RotatableObject rObj;

    public CollectableCollectedEventArgs(RotatableObject rObj = null, string message = null) : base(message)
    {
        this.rObj = rObj;
    }
}
