/// <summary>
/// Localization choices en and pl, stored as the integers 0 and 1.
/// </summary>
public enum LocalizationType
{
    en = 0,
    pl = 1,
}
