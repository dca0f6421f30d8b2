using Hospital;

/// <summary>
/// Carries the shop entry (Rotations) of a building that was added to the map, confirmed,
/// cleaned or shown, plus the two grid numbers the caller passes with it (0, 0 when the object
/// has no place yet).
/// </summary>
public class RotationNotificationEventArgs : BaseNotificationEventArgs
{
    public readonly Rotations Rotation;
    public readonly int x;
    public readonly int y;

    public RotationNotificationEventArgs(Rotations rotation, int x = 0, int y = 0, string message = null) : base(message)
    {
        Rotation = rotation;
        this.x = x;
        this.y = y;
    }
}
