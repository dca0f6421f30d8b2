/// <summary>
/// Friend source values ViaCode and InviteAccepted; ViaCode, at 0, is the default.
/// </summary>
public enum friendSource
{
    ViaCode = 0,
    InviteAccepted = 1,
}
