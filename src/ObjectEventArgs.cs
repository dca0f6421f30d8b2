using Hospital;

/// <summary>
/// Carries the object on the map that was clicked or selected.
/// </summary>
public class ObjectEventArgs : BaseNotificationEventArgs
{
    public readonly RotatableObject obj;

    public ObjectEventArgs(RotatableObject obj, string message = null) : base(message)
    {
        this.obj = obj;
    }
}
