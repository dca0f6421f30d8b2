/*
 * Builds the reward list for a concierge order of tier 1 to 3. GetOrder may first add bonus items
 * drawn at random from the current level's enhanced items. It then adds every ordered item with an
 * amount drawn from the tier's config. AddItemToOrder merges equal rewards into one entry, so the
 * list holds no duplicates. HasBounsReward, GetBonusChanceData and GetOrderGiftAmount each read
 * the per-tier tables of the concierge config, and the bonus roll depends on how many orders have
 * been placed so far across all tiers.
 */
using MyBeautyFactory.BoxOpening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static UnlockableData;
using static BaseResourceModel;

public class ConciergeOrderRandomizer
{
    /// <summary>
    /// Returns a new list and only reads itemsToOrder. Bonus entries come first and ordered entries
    /// after them.
    /// </summary>
    public static List<GiftReward> GetOrder(int tierID, List<MedicineRef> itemsToOrder)
    {
        List<GiftReward> orderList = new List<GiftReward>();

        ConciergeConfigGenerator.Data concierge = AlgorithmHolder.GetConciergeData();
        // The block only runs for tiers 1 to 3, because GetBonusChanceData returns null for any
        // other tier, so the lookups by tierID below always find their key.
        if (HasBounsReward(concierge, tierID))
        {
            Dictionary<int, List<MedicineRef>> randomChancesData = new Dictionary<int, List<MedicineRef>>
            { { 1, ResourcesHolder.Get().GetEnhancedItemsByTierOnCurrentLevel(1) },
              { 2, ResourcesHolder.Get().GetEnhancedItemsByTierOnCurrentLevel(2) },
              { 3, ResourcesHolder.Get().GetEnhancedItemsByTierOnCurrentLevel(3) }};

            // Items the player ordered are taken out of the same-tier pool, so a bonus from that
            // tier is not one of them while the pool still has others.
            for (int i = 0; i < itemsToOrder.Count; i++)
            {
                if (randomChancesData[tierID].Contains(itemsToOrder[i]))
                    randomChancesData[tierID].Remove(itemsToOrder[i]);
            }

            int bonusOrderAmount = GetOrderGiftAmount(concierge, tierID, true);
            if (bonusOrderAmount > 0)
            {
                for (int i = 0; i < bonusOrderAmount; i++)
                {
                    // Each bonus item rolls its own data, and its index plus one picks the item
                    // tier. Index 0 draws from tier 1, which may differ from the order's tier.
                    var bonusData = GetBonusChanceData(concierge, tierID, false);
                    if (bonusData != null)
                    {
                        int itemTierID = bonusData.GetDataIndex() + 1;
                        if (randomChancesData.ContainsKey(itemTierID) && randomChancesData[itemTierID] != null)
                        {
                            // An exhausted pool is refilled with the full level list, so later
                            // bonus draws may repeat items and AddItemToOrder then sums their
                            // amounts. If the level has no items of that tier, the draw is
                            // skipped.
                            if (randomChancesData[itemTierID].Count == 0)
                            {
                                randomChancesData[itemTierID] = ResourcesHolder.Get().GetEnhancedItemsByTierOnCurrentLevel(itemTierID);
                            }
                            if (randomChancesData[itemTierID].Count == 0)
                                continue;

                            int random = GameState.RandomNumber(0, randomChancesData[itemTierID].Count);
                            MedicineRef medicineRef = randomChancesData[itemTierID][random];
                            GiftReward itemToOrder = new GiftRewardMixture(1, medicineRef);
                            if (itemToOrder != null)
                            {
                                AddItemToOrder(orderList, itemToOrder);

                                // Removing the drawn item keeps bonus draws from the same pool
                                // distinct until the pool runs out.
                                if (randomChancesData[itemTierID].Contains(medicineRef))
                                    randomChancesData[itemTierID].Remove(medicineRef);
                            }
                        }
                    }
                }
            }
        }

        // If this roll is zero, no ordered item is added and the result holds bonus items only.
        // Example: ordered A and B with a rolled amount of 3 give A×3 and B×3.
        int orederGiftAmount = GetOrderGiftAmount(concierge, tierID, false);
        if (orederGiftAmount > 0)
        {            
            for (int i = 0; i < itemsToOrder.Count; i++)
            {
                GiftReward itemToOrder = new GiftRewardMixture(orederGiftAmount, itemsToOrder[i]);
                if (itemToOrder != null)
                {
                    AddItemToOrder(orderList, itemToOrder);
                }
            }
        }
        return orderList;
    }

    /// <summary>
    /// Merges by Equals: a matching entry gets the two amounts summed through OverrideAmount and
    /// the new reward is dropped. Otherwise the reward is appended, including into an empty list.
    /// </summary>
    static void AddItemToOrder(List<GiftReward> orderList, GiftReward giftReward)
    { 
        if (orderList.Count == 0)
        {
            orderList.Add(giftReward);
        }
        else
        {
            for (int i = 0; i < orderList.Count; i++)
            {
                if (orderList[i].Equals(giftReward))
                {
                    orderList[i].OverrideAmount(orderList[i].amount + giftReward.amount);
                    return;
                }
            }
            orderList.Add(giftReward);
        }
    }

    /// <summary>
    /// The first three orders in total pass false for couldRandomizeNothing and later orders pass
    /// true; any non-null draw counts as a bonus.
    /// </summary>
    static bool HasBounsReward(ConciergeConfigGenerator.Data conciergeConfig, int tierID)
    {
        bool first3Orders = ConciergeServiceSynchronizer.Instance.OrderCounter < 3;

        BaseConfigGenerator.IRandomizedData bonusData = null;

        if (first3Orders)
        {
            bonusData = GetBonusChanceData(conciergeConfig, tierID, false);
        }
        else
        {
            bonusData = GetBonusChanceData(conciergeConfig, tierID, true);
        }

        return bonusData != null;
    }

    static BaseConfigGenerator.IRandomizedData GetBonusChanceData(ConciergeConfigGenerator.Data conciergeConfig, int tierID, bool couldRandomizeNothing = false)
    {
        switch (tierID)
        {
            case 1:
                return conciergeConfig.bonusClass1_Basic_Elem0Special_Elem1Finest_Elem2.GetRandomizedData(couldRandomizeNothing);
            case 2:
                return conciergeConfig.bonusClass2_Basic_Elem0Special_Elem1Finest_Elem2.GetRandomizedData(couldRandomizeNothing);
            case 3:
                return conciergeConfig.bonusClass3_Basic_Elem0Special_Elem1Finest_Elem2.GetRandomizedData(couldRandomizeNothing);
        }

        return null;
    }

    /// <summary>
    /// Entry 0 of the tier's amount list is for ordered items and entry 1 is for bonus items. An
    /// unknown tier or a roll of zero or less yields 0.
    /// </summary>
    static int GetOrderGiftAmount(ConciergeConfigGenerator.Data conciergeConfig, int tierID, bool isBonus = false)
    {
        BaseConfigGenerator.IRandomizedData amountData = null;
        int id = isBonus ? 1 : 0;

        switch (tierID)
        {
            case 1:
                amountData = conciergeConfig.amountClass1_Ordered_Elem0Bonus_Elem1.list[id];
                break;
            case 2:
                amountData = conciergeConfig.amountClass2_Ordered_Elem0Bonus_Elem1.list[id];
                break;
            case 3:
                amountData = conciergeConfig.amountClass3_Ordered_Elem0Bonus_Elem1.list[id];
                break;
        }

        if (amountData != null)
        {
            int amount = amountData.GetRandomizedValue();
            if (amount > 0)
            {
                return amount;
            }
        }
        return 0;
    }
}
