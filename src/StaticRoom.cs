/// <summary>
/// Fixed room identifiers; None, value 0, is what an unset field holds.
/// </summary>
public enum StaticRoom
{
    None = 0,
    Boutique = 1,
    EnhancementShop = 2,
    ConciergeHouse = 3,
}
