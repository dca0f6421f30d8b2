using Hospital;

/// <summary>
/// Carries the object on the map that the event is about (unwrapped, built, clicked).
/// </summary>
public class DummyRemovedEventArgs : BaseNotificationEventArgs
{
    public readonly RotatableObject Obj;

    public DummyRemovedEventArgs(RotatableObject rObj, string message = null) : base(message)
    {
        Obj = rObj;
    }
}
