using Hospital;

/// <summary>
/// Carries the object on the map that is being moved or edited.
/// </summary>
public class SetCurrentlyPointedMachineEventArgs : BaseNotificationEventArgs
{
    public readonly RotatableObject obj;

    public SetCurrentlyPointedMachineEventArgs(RotatableObject obj, string message = null) : base(message)
    {
        this.obj = obj;
    }
}
