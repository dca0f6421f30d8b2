/// <summary>
/// What the player paid with, in economy reports: diamonds, or nothing because the item was a
/// reward.
/// </summary>
public enum EconomyCurrency
{
    Diamonds,
    Reward,
}
