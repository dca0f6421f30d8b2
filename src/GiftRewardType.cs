/// <summary>
/// Kind of a gift reward; GiftReward.rewardType holds it. Mixture is any database item (a
/// cosmetic, a plant, a special tool, an enhancement).
/// </summary>
public enum GiftRewardType
{
    Default,
    Coin,
    Diamond,
    Voucher,
    Exp,
    Mixture,
}
