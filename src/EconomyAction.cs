/// <summary>
/// Direction of an in-game item report: earned by the player or spent.
/// </summary>
public enum EconomyAction
{
    Earn,
    Spend,
}
