using System;
using System.Collections.Generic;
using System.Linq;
using Hospital;
using UnityEngine;

public static class AdGuyOfferRewardRandomizer
{
    public enum AdGuyRewardType
	{
        Default = 0, //none
        Diamond = 1, //rand 1-3 diamonds
        NeedItem = 2, //allowed item marked as need
        StorageItem = 3, //item from storage (Restore to Original Level)
        LessStorageItem = 4, //item that user has less count
        ObstacleItem = 5, //obstacle
        EnhancedItem = 6 // enhanced item
    }

	/// <summary>
	/// This picks a reward type by weight and builds the gift for it. It falls back to diamonds
	/// when nothing could be built.
	/// </summary>
	public static GiftReward Get(out AdGuyRewardType rewardType)
	{
        //randomize chance for rewards
		var adgHandler = new Dictionary<AdGuyRewardType, int>();
        //default
        adgHandler.Add(AdGuyRewardType.Diamond, 5); //5% chance
        adgHandler.Add(AdGuyRewardType.NeedItem, 30); //30% chance
        adgHandler.Add(AdGuyRewardType.StorageItem, 20); //20% chance
        adgHandler.Add(AdGuyRewardType.LessStorageItem, 5); //5% chance
        adgHandler.Add(AdGuyRewardType.ObstacleItem, 30); // 30% chance
        adgHandler.Add(AdGuyRewardType.EnhancedItem, 10); // 10% chance

        // Config chances replace the defaults only for values of 0 or more; -1 keeps the default.
        if (AdGuyOfferConfig.AdGuyOfferValues != null && adgHandler.Count > 0)
        {
            for (int i = 0; i < adgHandler.Count; i++)
            {
                var adGPair = adgHandler.ElementAt(i);
				var foundedValue = AdGuyOfferConfig.AdGuyOfferValues.GetRewardChance(adGPair.Key);
                if (foundedValue > -1)
                {
                    adgHandler[adGPair.Key] = foundedValue;
                }
			}
        }

        //make chance dictionary to array with length 100 (% to amounts)
        var adgHandlerHolder = new AdGuyRewardType[100];
        int holderIndex = 0;
        foreach (var pair in adgHandler)
        {
            for (int i = 0; i < pair.Value; i++)
            {
                if (holderIndex < adgHandlerHolder.Length)
                {
                    adgHandlerHolder[holderIndex] = pair.Key;
                    holderIndex++;
				}
            }
        }


        // The draw covers all 100 slots, so each weight reads as a percent chance.
        AdGuyRewardType handledReward = adgHandlerHolder[GameState.RandomNumber(0, adgHandlerHolder.Length)];

        GiftReward reward = null;
        //list of autoclick, appall, kind of recall
        var unAllowedItems = new List<int>() { 7,8,9};
        //list of items, what could be added to player
        var allowedItems = new List<int>() {0,1,2,4,5,6};
        //random reward
        switch (handledReward)
        {
                case AdGuyRewardType.EnhancedItem:
                    {
                        var enhanceItems = ResourcesHolder.Get().GetEnhancedItemsByTierOnCurrentLevel(1);
                        reward = new GiftRewardMixture(GetRandomValue(handledReward), enhanceItems[GameState.RandomNumber(0, enhanceItems.Count)]);
                    }
                    break;
				case AdGuyRewardType.Diamond:
                    reward = new GiftRewardDiamond(GetRandomValue(handledReward));
                    break;
                case AdGuyRewardType.ObstacleItem:
                    {
                        //Obstacle (Item from 7-9 range)
                        var randObstacle = unAllowedItems[GameState.RandomNumber(0, unAllowedItems.Count)];
                        reward = new GiftRewardMixture(GetRandomValue(handledReward), new MedicineRef(MedicineType.Special, randObstacle));
                    }
                    break;
				case AdGuyRewardType.StorageItem:
                    {
                        //Randomize reward that can be added (StorageItem)
                        var randItem = allowedItems[GameState.RandomNumber(0, allowedItems.Count)];
                        reward = new GiftRewardMixture(GetRandomValue(handledReward), new MedicineRef(MedicineType.Special, randItem));
                    }
                    break;
				case AdGuyRewardType.LessStorageItem:
                    //Item from Storage that have less amount for user (LessStorageItem)
                    {
                        // Ties keep the earliest allowedItems entry, since only a strictly smaller
                        // count replaces the minimum.
                        var minItemsAmount = Int32.MaxValue;
                        var minIndex = 0;
                        //find item with less amount in player storage
                        for (int i = 0; i < allowedItems.Count; i++)
                        {
                            var itemAmount = GameState.Get().GetCureCount(new MedicineRef(MedicineType.Special, allowedItems[i]));
                            if (itemAmount < minItemsAmount)
                            {
                                minItemsAmount = itemAmount;
                                minIndex = i;
                            }
                        }

                        reward = new GiftRewardMixture(GetRandomValue(handledReward), new MedicineRef(MedicineType.Special, allowedItems[minIndex]));
                    }
                    break;
                case AdGuyRewardType.NeedItem:
                    //To complete next offers (NeedItem)
                    {
                        // When nothing is needed, this falls back to the medicine list returned
                        // for the current level. If that list is empty too, the reward stays null.
                        var needMedicines = MedicineBadgeHintsController.Get().GetNeededMedicines();
                        if (needMedicines != null && needMedicines.Count > 0)
                        {
                            reward = new GiftRewardMixture(GetRandomValue(handledReward), needMedicines[GameState.RandomNumber(0, needMedicines.Count)]);
                        }
                        else
                        {
                            //no medicines with needed type
                            //add random available medicine
                            var availableItems = ResourcesHolder.Get().GetAllMedicinesForLevelLessThanSelected(GameState.Get().actualLevel);
                            //find available medicine items
                            if (availableItems != null && availableItems.Count > 0)
                            {
                                var randItem = availableItems[GameState.RandomNumber(0, availableItems.Count)];
                                reward = new GiftRewardMixture(GetRandomValue(handledReward), randItem.GetMedicineRef());
                            }
                        }

                    }
                    break;
        }

        //if for some reason reward didn't created, then add default reward with random diamonds
		if (reward == null)
		{
            reward = new GiftRewardDiamond(GetRandomValue(AdGuyRewardType.Diamond));
            rewardType = AdGuyRewardType.Diamond;
        }
        else
        {
            rewardType = handledReward;
        }

		return reward;
	}

	//Get random values from min-max
	private static int GetRandomValue(AdGuyRewardType itemType)
	{
		int min, max;
		if (AdGuyOfferConfig.AdGuyOfferValues != null &&
			AdGuyOfferConfig.AdGuyOfferValues.GetRewardRange(itemType, out min, out max))
		{
			return GameState.RandomNumber(min, max);
		}
		else
		{
			if (itemType == AdGuyRewardType.Diamond)
			{
				return GameState.RandomNumber(1, 4);
			}
		}

		return 1;
	}
}
