/*
 * Voucher gift reward: the base class gets the voucher type and amount, the icon and localized
 * name come from the resource holder, and granting adds the vouchers to the game state.
 */
using System;
using UnityEngine;

/// <summary>
/// A reward of concierge vouchers.
/// </summary>
[Serializable]
public class GiftRewardVoucher : GiftReward
{
    public GiftRewardVoucher(int amount) : base(GiftRewardType.Voucher, amount)
    {
    }

    public override Sprite GetSprite()
    {
        return ResourcesHolder.Get().voucherSprite;
    }

    public override string GetName()
    {
        return ResourcesHolder.Get().LocHolder.Voucher;
    }

    protected override void AddToGameState()
    {
        GameState.Get().AddVoucher(amount, EconomySource, false);
    }
}
