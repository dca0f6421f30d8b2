/// <summary>
/// Carries the level the player has reached.
/// </summary>
public class LevelReachedAndClosedEventArgs : BaseNotificationEventArgs
{
    public readonly int level;

    public LevelReachedAndClosedEventArgs(int level, string message = null) : base(message)
    {
        this.level = level;
    }
}
