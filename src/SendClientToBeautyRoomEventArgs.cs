/// <summary>
/// Carries the character info of a client sent to a room or added to its queue.
/// </summary>
public class SendClientToBeautyRoomEventArgs : BaseNotificationEventArgs
{
    public readonly HospitalCharacterInfo info;

    public SendClientToBeautyRoomEventArgs(HospitalCharacterInfo info, string message = null) : base(message)
    {
        this.info = info;
    }
}
