/// <summary>
/// Resource kinds numbered 0 to 8; Default, value 0, is what an unset field holds.
/// </summary>
public enum ResourceType
{
    Default = 0,
    Coin = 1,
    Diamonds = 2,
    Exp = 3,
    Voucher = 4,
    Booster = 5,
    Medicine = 6,
    Decoration = 7,
    Eperg = 8,
}
