/*
 * Turns one configured resource entry into gift rewards. Coins ignore the draw settings and
 * instead pay a fraction of the small coin package amount. Other resources make repeat independent
 * draws, and each draw that passes its chance check adds one item with an amount from the min–max
 * range.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawResourceModel : BaseResourceModel
{
    public readonly int min;
    public readonly int max;
    public readonly int chance;
    public readonly int repeat;
    public readonly float factorSmallCoinPackage;

    public DrawResourceModel(Resource resourceType, int min, int max, int chance, int repeat, float factorSmallCoinPackage)
        :base(resourceType)
    {
        this.min = min;
        this.max = max;
        this.chance = chance;
        this.repeat = repeat;
        this.factorSmallCoinPackage = factorSmallCoinPackage;
    }

    private bool Roll()
    {
        // chance is a percentage: with 25, a roll in [0,1] passes when it is at most 0.25.
        return Random.Range(0f, 1f) <= chance / 100f;
    }

    private int RandomAmount()
    {
        // Unity's integer Range excludes max, so min 5 and max 10 give 5 to 9; equal bounds return
        // min.
        return Random.Range(min, max);
    }

    /// <summary>
    /// Unlisted resource types give null, which Rewards skips.
    /// </summary>
    private GiftReward CreateItem(int amount)
    {
        switch (resourceType)
        {
            case Resource.Coin:
                return new GiftRewardCoin(amount);
            case Resource.Diamond:
                return new GiftRewardDiamond(amount);
            case Resource.MostRequiredItem:
                return new GiftRewardMixture(amount, GetMostRequiredItemToUpgradeStorage());
            default:
                return null;
        }
    }

    private MedicineRef GetMostRequiredItemToUpgradeStorage()
    {
        return null;
    }

    public override List<GiftReward> Rewards()
    {
        List<GiftReward> list = new List<GiftReward>();
        if(resourceType == Resource.Coin)
        {
            int amount = IAPController.instance.GetSmallCoinPackageAmount();
            // The factor scales and truncates, e.g. a 150-coin package with factor 0.5 gives 75. A
            // result of zero or less adds nothing.
            amount = (int)(amount * factorSmallCoinPackage);
            if(amount > 0)
            {
                GiftReward item = CreateItem(amount);
                if (item != null)
                {
                    list.Add(item);
                }
            }
        }
        else
        {
            // Each of the repeat draws may add its own item, so the list holds anywhere from zero
            // to repeat entries.
            for (int i = 0; i < repeat; i++)
            {
                if (Roll())
                {
                    int rand = RandomAmount();
                    if (rand > 0)
                    {
                        GiftReward item = CreateItem(rand);
                        if (item != null)
                        {
                            list.Add(item);
                        }
                    }
                }
            }
        }

        return list;
    }
}
