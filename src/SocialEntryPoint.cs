/// <summary>
/// Entry points for social features, numbered 0 to 9; None, at 0, is an unset field's value.
/// </summary>
public enum SocialEntryPoint
{
    None = 0,
    Auto = 1,
    ChooseHospital = 2,
    Achievements = 3,
    Settings = 4,
    FriendsDrawer = 5,
    AddFriends = 6,
    Car = 7,
    FBPopUp = 8,
    TreatmentSendPushesPopup = 9,
}
