/// <summary>
/// Sent when a draggable tool or portrait is let go; isOverObject tells whether it was dropped
/// over its target.
/// </summary>
public class RemoveObstacleHoverEventArgs : BaseNotificationEventArgs
{
    public readonly bool isOverObject;

    public RemoveObstacleHoverEventArgs(bool isOverObject, string message = null) : base(message)
    {
        this.isOverObject = isOverObject;
    }
}
