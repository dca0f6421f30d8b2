/*
 * Builds the list of gifts granted for a diagnosis wave from the wave gift config. GetRewards
 * works out how many draws to make from the treatment time plus an extra random bonus. It calls
 * GetSingleReward once per draw, merges draws that compare equal by summing their amounts, then
 * adds an optional voucher and a one-diamond fallback. GetSingleReward turns each reward type's
 * chance into slots of a 100-entry table, picks one slot and builds the matching gift from fixed
 * Special item lists, needed medicines, the player's stock or the current level's enhanced items.
 * Draws that produce null are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Hospital;
using UnityEngine;

public static class ClientWaveRewardRandomizer
{
    /// <summary>
    /// Reward categories used as keys of the chance table. Default never gets a chance, so it is
    /// the value left in unfilled table slots, and it produces no reward.
    /// </summary>
    public enum WaveRewardType
    {
        Default = 0,
        Diamond = 1,
        NeedItem = 2,
        StorageItem = 3,
        LessStorageItem = 4,
        ObstacleItem = 5,
        EnhancedItemTier1 = 6,
        EnhancedItemTier2 = 7,
        EnhancedItemTier3 = 8
    }

    /// <summary>
    /// Always returns at least one reward, because an empty result is replaced by a single diamond.
    /// The treatment time only selects a bracket: the first one whose inclusive MinTime..MaxTime
    /// range contains it wins. If none matches, the base draw count stays 0. For example, a bracket
    /// 0..60 with values 1..3 and a treatmentTime of 30 gives 1 to 3 draws.
    /// </summary>
    public static List<GiftReward> GetRewards(int treatmentTime)
    {
        WaveGiftsConfigGenerator.Data waveGiftData = AlgorithmHolder.GetWaveGiftData();

        List<GiftReward> rewards = new List<GiftReward>();

        int rewardsAmount = 0;

        if (waveGiftData.howManyRandomizationBasedOnTime != null
            && waveGiftData.howManyRandomizationBasedOnTime.list != null
            && waveGiftData.howManyRandomizationBasedOnTime.list.Count > 0)
        {

            for (int i = 0; i < waveGiftData.howManyRandomizationBasedOnTime.list.Count; i++)
            {
                var rand = waveGiftData.howManyRandomizationBasedOnTime.list[i];

                // Brackets are tested in list order, so when ranges overlap the earlier bracket
                // wins.
                if (treatmentTime >= rand.MinTime && treatmentTime <= rand.MaxTime)
                {
                    rewardsAmount =
                        GameState.RandomNumber(rand.MinValue, rand.MaxValue + 1); // maxExclusive so 1 needs to be added
                    break;
                }
            }
        }

        // Adds a bonus on top of the time-based count; when no data is returned the count is left
        // unchanged.
        var extraRand = waveGiftData.extraRandomization.GetRandomizedData(true);

        if (extraRand != null)
        {
            rewardsAmount += extraRand.GetRandomizedValue();
        }

        // Each draw may yield null (an empty chance slot or no matching item), so the final list
        // can hold fewer entries than rewardsAmount.
        for (int i = 0; i < rewardsAmount; i++)
        {
            var reward = GetSingleReward(waveGiftData);

            if (reward != null)
            {
                bool shouldAddReward = true;

                // A draw that Equals an existing entry is folded into it by raising that entry's
                // amount, so the list holds one entry per distinct gift. For example, draws of 5
                // and 3 of the same reward leave one entry of 8.
                for (int j = 0; j < rewards.Count; j++)
                {
                    if (reward.Equals(rewards[j]))
                    {
                        rewards[j].OverrideAmount(rewards[j].amount + reward.amount);
                        shouldAddReward = false;
                        break;
                    }
                }

                if (shouldAddReward)
                {
                    rewards.Add(reward);
                }
            }
        }

        // The voucher amount uses its own time brackets, matched the same first-match, inclusive
        // way. A result of 0, or no matching bracket, adds no voucher.
        int voucher = 0;

        if (waveGiftData.voucherRewardAmountBasedOnTime != null
            && waveGiftData.voucherRewardAmountBasedOnTime.list != null
            && waveGiftData.voucherRewardAmountBasedOnTime.list.Count > 0)
        {
            for (int i = 0; i < waveGiftData.voucherRewardAmountBasedOnTime.list.Count; i++)
            {
                var rand = waveGiftData.voucherRewardAmountBasedOnTime.list[i];

                if (treatmentTime >= rand.MinTime && treatmentTime <= rand.MaxTime)
                {
                    voucher =
                        GameState.RandomNumber(rand.MinValue, rand.MaxValue + 1); // maxExclusive so 1 needs to be added
                    break;
                }
            }
        }

        // Vouchers are appended after merging, so they never combine with drawn rewards.
        if (voucher > 0)
        {
            var reward = new GiftRewardVoucher(voucher);
            rewards.Add(reward);
        }

        // If every draw came back null and no voucher was rolled, one diamond is granted.
        if (rewards.Count == 0)
        {
            rewards.Add(new GiftRewardDiamond(1));
        }

        return rewards;
    }

    /// <summary>
    /// Draws one gift or returns null. A null config, a Default slot, or a category with no
    /// candidate item all give null.
    /// </summary>
    private static GiftReward GetSingleReward(WaveGiftsConfigGenerator.Data waveGiftConfig)
    {
        GiftReward reward = null;

        if (waveGiftConfig != null)
        {
            // GetRandomizedData is evaluated once per category on every draw. A null result takes
            // that category out of this draw, and it is removed below.
            var rewardsInfos = new Dictionary<WaveRewardType, BaseConfigGenerator.IRandomizedData>()
            {
                { WaveRewardType.Diamond, waveGiftConfig.diamond.GetRandomizedData() },
                { WaveRewardType.NeedItem, waveGiftConfig.needItems.GetRandomizedData() },
                { WaveRewardType.StorageItem, waveGiftConfig.storageUpgradeItems.GetRandomizedData() },
                { WaveRewardType.LessStorageItem, waveGiftConfig.lessStorageUpgradeItem.GetRandomizedData() },
                { WaveRewardType.ObstacleItem, waveGiftConfig.obstaleItems.GetRandomizedData() },
                { WaveRewardType.EnhancedItemTier1, waveGiftConfig.spicerTier1Chance.GetRandomizedData() },
                { WaveRewardType.EnhancedItemTier2, waveGiftConfig.spicerTier2Chance.GetRandomizedData() },
                { WaveRewardType.EnhancedItemTier3, waveGiftConfig.spicerTier3Chance.GetRandomizedData() }
            };
            
            // Removing while indexing needs i stepped back, so the entry that shifted into
            // position i is not skipped.
            for (int i = 0; i < rewardsInfos.Count; i++)
            {
                var key = rewardsInfos.ElementAt(i).Key;
                var value = rewardsInfos.ElementAt(i).Value;

                if (value == null)
                {
                    rewardsInfos.Remove(key);
                    i--;
                    continue;
                }
            }

            // A chance table of 100 slots, one per percentage point. Each category fills
            // Chance*100 slots, truncated and clamped to 0..100, in enumeration order until the
            // table is full; slots past the 100th are dropped. Unfilled slots keep Default.
            // Example: Diamond 0.2 and NeedItem 0.3 fill 20 and 30 slots and leave 50 Default
            // slots, so half the draws give nothing.
            WaveRewardType[] types = new WaveRewardType[100];

            int finishedArrayAmount = 0;
            for (int i = 0; i < rewardsInfos.Count; i++)
            {
                var kvp = rewardsInfos.ElementAt(i);
                // The explicit cast throws for any non-null data that is not a MinMaxChanceData.
                var data = (BaseConfigGenerator.MinMaxChanceData)kvp.Value;

                if (data != null)
                {
                    int percentagePerSingleType = (int)Mathf.Clamp(data.Chance * 100f, 0f, 100f);

                    for (int p = 0; p < percentagePerSingleType; p++)
                    {
                        if (finishedArrayAmount < types.Length)
                        {
                            types[finishedArrayAmount] = kvp.Key;
                            finishedArrayAmount++;
                        }
                    }
                }
            }

            // The pick ranges over all 100 slots, not just the filled ones, so chances act as
            // absolute percentages. A Default pick matches no case and leaves reward null.
            var chosenRewardType = types[GameState.RandomNumber(0, types.Length)];

            // Special medicine ids offered for ObstacleItem rewards; one is chosen uniformly.
            List<int> obstacles = new List<int>
            {
                7,
                8,
                9
            };

            // Special medicine ids used by StorageItem (uniform pick) and by LessStorageItem
            // (lowest-stock pick).
            List<int> storageDeclineableSpecialItems = new List<int>
            {
                0,
                1,
                2,
                4,
                5,
                6
            };

            List<MedicineRef> requiredMedicines = MedicineBadgeHintsController.Get().GetNeededMedicines();

            // Each case sizes its gift with GetRandomizedValue of the data drawn for the chosen
            // category.
            switch (chosenRewardType)
            {
                case WaveRewardType.Diamond:
                    reward = new GiftRewardDiamond(rewardsInfos[chosenRewardType].GetRandomizedValue());
                    break;

                case WaveRewardType.ObstacleItem:
                    {
                        var chosenObstacle = obstacles[GameState.RandomNumber(0, obstacles.Count)];

                        reward = new GiftRewardMixture(
                            rewardsInfos[chosenRewardType].GetRandomizedValue(),
                            new MedicineRef(MedicineType.Special, chosenObstacle));
                        break;
                    }

                case WaveRewardType.StorageItem:
                    {
                        var chosenStorage = storageDeclineableSpecialItems[GameState.RandomNumber(0, storageDeclineableSpecialItems.Count)];

                        reward = new GiftRewardMixture(
                            rewardsInfos[chosenRewardType].GetRandomizedValue(),
                            new MedicineRef(MedicineType.Special, chosenStorage));
                        break;
                    }

                case WaveRewardType.LessStorageItem:
                    {
                        // Picks the item the player holds fewest of. The strict comparison keeps
                        // the earliest item on ties; for example, stocks 3, 1, 1, 4, 2, 5 pick the
                        // second item.
                        var minCurrentStorage = int.MaxValue;
                        int minCurrentStorageIndex = 0;
                        for (int i = 0; i < storageDeclineableSpecialItems.Count; i++)
                        {
                            int myStorageCount = GameState.Get().GetCureCount(new MedicineRef(MedicineType.Special, storageDeclineableSpecialItems[i]));

                            if (myStorageCount < minCurrentStorage)
                            {
                                minCurrentStorage = myStorageCount;
                                minCurrentStorageIndex = i;
                            }
                        }

                        reward = new GiftRewardMixture(
                            rewardsInfos[chosenRewardType].GetRandomizedValue(),
                            new MedicineRef(MedicineType.Special, storageDeclineableSpecialItems[minCurrentStorageIndex])
                        );
                        break;
                    }

                case WaveRewardType.NeedItem:

                    // Prefers a currently needed medicine. Otherwise it falls back to any medicine
                    // that GetAllMedicinesForLevelLessThanSelected returns for the actual level,
                    // and it yields null if both lists are empty.
                    if (requiredMedicines != null && requiredMedicines.Count > 0)
                    {
                        reward = new GiftRewardMixture(
                            rewardsInfos[chosenRewardType].GetRandomizedValue(),
                            requiredMedicines[GameState.RandomNumber(0, requiredMedicines.Count)]
                        );
                    }
                    else
                    {
                        var allMedicines = ResourcesHolder.Get()
                            .GetAllMedicinesForLevelLessThanSelected(GameState.Get().actualLevel);

                        if (allMedicines != null && allMedicines.Count > 0)
                        {
                            reward = new GiftRewardMixture(
                                rewardsInfos[chosenRewardType].GetRandomizedValue(),
                                allMedicines[GameState.RandomNumber(0, allMedicines.Count)].GetMedicineRef()
                            );
                        }
                    }

                    break;

                case WaveRewardType.EnhancedItemTier1:
                {
                    // A second pick decides the source: index 0 takes any tier-1 enhanced item of
                    // the current level, and any other index prefers a needed tier-1 enhanced
                    // item. Tiers 2 and 3 follow the same pattern with their own configs.
                    var randomizeExtra =
                        waveGiftConfig.spicerTier1_elem0Normal_elem1NeededChance.GetRandomizedData();

                    if (randomizeExtra.GetDataIndex() == 0)
                    {
                        reward = GetRandomizedEnhancedItemOnCurrentLevel(
                            rewardsInfos[chosenRewardType].GetRandomizedValue(), 1);
                    }
                    else
                    {
                        reward = GetRandomizedEnhancedItem(requiredMedicines,
                            rewardsInfos[chosenRewardType].GetRandomizedValue(), 1);
                    }

                    break;
                }

                case WaveRewardType.EnhancedItemTier2:
                {
                    var randomizeExtra =
                        waveGiftConfig.spicerTier2_elem0Normal_elem1NeededChance.GetRandomizedData();

                    if (randomizeExtra.GetDataIndex() == 0)
                    {
                        reward = GetRandomizedEnhancedItemOnCurrentLevel(
                            rewardsInfos[chosenRewardType].GetRandomizedValue(), 2);
                    }
                    else
                    {
                        reward = GetRandomizedEnhancedItem(requiredMedicines,
                            rewardsInfos[chosenRewardType].GetRandomizedValue(), 2);
                    }

                    break;
                }

                case WaveRewardType.EnhancedItemTier3:
                {
                    var randomizeExtra =
                        waveGiftConfig.spicerTier3_elem0Normal_elem1NeededChance.GetRandomizedData();

                    if (randomizeExtra.GetDataIndex() == 0)
                    {
                        reward = GetRandomizedEnhancedItemOnCurrentLevel(
                            rewardsInfos[chosenRewardType].GetRandomizedValue(), 3);
                    }
                    else
                    {
                        reward = GetRandomizedEnhancedItem(requiredMedicines,
                            rewardsInfos[chosenRewardType].GetRandomizedValue(), 3);
                    }

                    break;
                }
            }
        }

        return reward;
    }

    /// <summary>
    /// Keeps only needed entries that are enhanced items of the given tier and returns one at
    /// random. If none remain, it falls back to a random enhanced item of that tier on the current
    /// level, or null when that list is empty too. The passed list is filtered in place, so the
    /// caller's list loses every non-matching entry.
    /// </summary>
    private static GiftReward GetRandomizedEnhancedItem(List<MedicineRef> neededItem, int randomAmount = 1, int tierID = 1)
    {
        if (neededItem != null && neededItem.Count > 0)
        {
            for (int i = 0; i < neededItem.Count; i++)
            {
                // Non-enhanced entries, and enhanced entries of another tier or with no info, fall
                // through to the removal below; matching entries skip it through continue.
                if (neededItem[i].type == MedicineType.Enhanced)
                {
                    var enhancedInfo = (EnhancedResourceInfo)ResourcesHolder.Get().GetMedicineInfos(neededItem[i]);

                    if (enhancedInfo != null && enhancedInfo.tier == tierID)
                    {
                        continue;
                    }
                }

                neededItem.RemoveAt(i);
                // Steps back so the element shifted into slot i is checked next.
                i--;
            }

            if (neededItem.Count > 0)
            {
                return
                    new GiftRewardMixture(randomAmount, neededItem[GameState.RandomNumber(0, neededItem.Count)]);
            }
        }

        List<MedicineRef> enhItems = ResourcesHolder.Get().GetEnhancedItemsByTierOnCurrentLevel(tierID);

        if (enhItems != null && enhItems.Count > 0)
        {
            return new GiftRewardMixture(randomAmount, enhItems[GameState.RandomNumber(0, enhItems.Count)]);
        }

        return null;
    }

    private static GiftReward GetRandomizedEnhancedItemOnCurrentLevel(int randomAmount = 1, int tierID = 1)
    {
        List<MedicineRef> enhItems = ResourcesHolder.Get().GetEnhancedItemsByTierOnCurrentLevel(tierID);

        if (enhItems != null && enhItems.Count > 0)
        {
            return new GiftRewardMixture(randomAmount, enhItems[GameState.RandomNumber(0, enhItems.Count)]);
        }

        return null;
    }
}
