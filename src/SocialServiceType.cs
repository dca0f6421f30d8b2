/// <summary>
/// Social service backends, numbered 0 to 3; an unset field reads as Facebook.
/// </summary>
public enum SocialServiceType
{
    Facebook = 0,
    GameCenter = 1,
    GooglePlayGames = 2,
    KTPlay = 3,
}
