/// <summary>
/// Help actions as give and request pairs for plantation and epidemy, numbered 0 to 3.
/// </summary>
public enum SocialHelpAction
{
    GiveHelpPlantation = 0,
    RequestHelpPlantation = 1,
    GiveHelpEpidemy = 2,
    RequestHelpEpidemy = 3,
}
