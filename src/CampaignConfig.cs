/// <summary>
/// Holds one global switch, on by default, for the hint system.
/// </summary>
public static class CampaignConfig
{
    public static bool hintSystemEnabled = true;
}
