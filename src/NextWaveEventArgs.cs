using Hospital;

/// <summary>
/// Sent while a room waits for its next client wave: the room's treatment type, the time passed
/// since the last wave, and the full interval between waves (both in seconds).
/// </summary>
public class NextWaveEventArgs : BaseNotificationEventArgs
{
    public readonly DiagRoomType treatmentType;
    public readonly int currentDuration;
    public readonly int totalDuration;

    public NextWaveEventArgs(DiagRoomType treatmentType, int currentDuration, int totalDuration, string message = null) : base(message)
    {
        this.treatmentType = treatmentType;
        this.currentDuration = currentDuration;
        this.totalDuration = totalDuration;
    }
}
