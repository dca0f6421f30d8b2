using Hospital;

/// <summary>
/// Sent when a collectable appears over an object: the collectable and the object it belongs
/// to.
/// </summary>
public class CollectableSpawnedEventArgs : BaseNotificationEventArgs
{
    public readonly Collectable collectable;
    public readonly RotatableObject rObj;

    public CollectableSpawnedEventArgs(Collectable collectable, RotatableObject rObj, string message = null) : base(message)
    {
        this.collectable = collectable;
        this.rObj = rObj;
    }
}
