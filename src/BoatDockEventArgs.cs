/// <summary>
/// Sent when a boat has docked, with the kind of boat.
/// </summary>
public class BoatDockEventArgs : BaseNotificationEventArgs
{
    public readonly BoatsController.BoatType boatType;

    public BoatDockEventArgs(BoatsController.BoatType boatType, string message = null) : base(message)
    {
        this.boatType = boatType;
    }
}
