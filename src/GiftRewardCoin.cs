/*
 * Coin gift reward: the base class gets the coin type and amount, the icon and name come from the
 * resource holder, and granting adds the coins to the game state.
 */
using System;
using UnityEngine;

/// <summary>
/// A reward of coins.
/// </summary>
[Serializable]
public class GiftRewardCoin : GiftReward
{
    public GiftRewardCoin(int amount) : base(GiftRewardType.Coin, amount)
    {
    }

    public override Sprite GetSprite()
    {
        return ResourcesHolder.Get().coinSprite;
    }

    public override string GetName()
    {
        return ResourcesHolder.Get().LocHolder.Coin;
    }

    protected override void AddToGameState()
    {
        GameState.Get().AddCoins(amount, EconomySource, false);
    }
}
