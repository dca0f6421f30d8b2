using System;
using UnityEngine;

/// <summary>
/// A reward of one database item: a cosmetic, a plant, a special tool or an enhancement. It is
/// added to the player's items even past the storage limit, as a gift must not be lost.
/// </summary>
[Serializable]
public class GiftRewardMixture : GiftReward
{
    private MedicineRef medicine;

    public GiftRewardMixture(int amount, MedicineRef medicine) : base(GiftRewardType.Mixture, amount)
    {
        this.medicine = medicine;
    }

    public override MedicineRef GetRewardMedicineRef()
    {
        return medicine;
    }

    public override Sprite GetSprite()
    {
        if (medicine == null)
        {
            return null;
        }

        return ResourcesHolder.Get().GetSpriteForCure(medicine);
    }

    public override string GetName()
    {
        if (medicine == null)
        {
            return string.Empty;
        }

        return ResourcesHolder.Get().GetMedicineInfos(medicine).Name;
    }

    protected override void AddToGameState()
    {
        if (medicine == null)
        {
            Debug.LogWarning("GiftRewardMixture without an item gives nothing.");
            return;
        }

        GameState.Get().AddResource(medicine, amount, true, EconomySource);
    }
}
