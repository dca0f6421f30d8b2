/*
 * Diamond gift reward: the base class gets the diamond type and amount, the icon and localized
 * name come from the resource holder, and granting adds the diamonds to the game state.
 */
using System;
using UnityEngine;

/// <summary>
/// A reward of diamonds.
/// </summary>
[Serializable]
public class GiftRewardDiamond : GiftReward
{
    public GiftRewardDiamond(int amount) : base(GiftRewardType.Diamond, amount)
    {
    }

    public override Sprite GetSprite()
    {
        return ResourcesHolder.Get().diamondSprite;
    }

    public override string GetName()
    {
        return ResourcesHolder.Get().LocHolder.Diamond;
    }

    protected override void AddToGameState()
    {
        GameState.Get().AddDiamonds(amount, EconomySource, false);
    }
}
