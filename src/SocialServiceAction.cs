/// <summary>
/// Actions on a social service, numbered 0 to 3; an unset field reads as Connect.
/// </summary>
public enum SocialServiceAction
{
    Connect = 0,
    Disconnect = 1,
    Enter = 2,
    Invite = 3,
}
