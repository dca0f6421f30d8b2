/// <summary>
/// Entry points for visiting, numbered 0 to 11 without gaps; an unset field reads as Friends, not
/// as a neutral value.
/// </summary>
public enum VisitingEntryPoint
{
    Friends = 0,
    Followers = 1,
    Following = 2,
    FriendsPopup = 3,
    Car = 4,
    Pharmacy = 5,
    LastHelpers = 6,
    GlobalEventTopContributors = 7,
    GiftInbox = 8,
    TreatmentHelpSummary = 9,
    TreatmentSendPush = 10,
    InGameFriendRequest = 11,
}
