/// <summary>
/// Sent when the player's experience changes: the current level and the experience gathered on
/// that level.
/// </summary>
public class ExpAmountChangedEventArgs : BaseNotificationEventArgs
{
    public readonly int level;
    public readonly int expOnLevel;

    public ExpAmountChangedEventArgs(int level, int expOnLevel, string message = null) : base(message)
    {
        this.level = level;
        this.expOnLevel = expOnLevel;
    }
}
