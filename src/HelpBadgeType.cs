/// <summary>
/// Kind of help a player asks friends for, shown as a badge on their avatar: work is treatment-room
/// help, plants is plantation help, other is the epidemic building's package help.
/// </summary>
public enum HelpBadgeType
{
    work,
    plants,
    other
}
