/// <summary>
/// Notification payload: body and title, two image strings, sound, a vib array, an ID and a channel
/// name.
/// </summary>
public struct Notification
{
    public string body;
    public string title;
    public string image_l;
    public string image_s;
    public string sound;
    public long[] vib;
    public int ID;
    public string chanelName;
}
