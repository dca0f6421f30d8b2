/// <summary>
/// Sent when the player levels up, with the new level.
/// </summary>
public class LevelUpEventArgs : BaseNotificationEventArgs
{
    public readonly int newLevel;

    public LevelUpEventArgs(int newLevel, string message = null) : base(message)
    {
        this.newLevel = newLevel;
    }
}
