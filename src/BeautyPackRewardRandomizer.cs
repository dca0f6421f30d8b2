/*
 * Builds a beauty pack's reward list from probability data chosen by the current level and room
 * tag. GetRewards makes three separate draws in order: special items from two id pools, spices
 * from three tier pools, and at most one diamond reward. GetItemReward and GetSingleDiamondReward
 * turn a randomized quantity into a reward that carries the range's Min and Max, returning null
 * when the data is null or the quantity is not positive. GetDiamondReward picks the diamond table
 * by player status.
 */
using System.Collections.Generic;

public class BeautyPackRewardRandomizer {
	public static List<BeautyPackReward> GetRewards (string roomTag) {
		List<BeautyPackReward> rewards = new List<BeautyPackReward>();
		
		var probabilityData = AlgorithmHolder.GetRelaxHutGiftForTreatment(GameState.Get().actualLevel, roomTag);
		
		// Data index 0 draws from itemIds and index 1 from itemIds2. Each drawn id is removed, so
		// one call never returns the same item twice.
		var itemIds = new List<int> () {0, 1, 2, 4, 5, 6};
		var itemIds2 = new List<int> () {7, 8, 9};
		var uniqueItemCountRange = probabilityData.toolsUniqueQuantityRange2.GetRandomizedData (true);
		if (uniqueItemCountRange != null) {
			var uniqueItemCount = uniqueItemCountRange.GetRandomizedValue ();
			// Collects data indices whose pool is already empty. The list is passed to every later
			// draw.
			var indicesExperiencedReassignment = new List<int>();
			
			// Besides the two conditions here, a null draw also ends the loop.
			while (uniqueItemCount > 0 && (itemIds.Count > 0 || itemIds2.Count > 0)) {
				var probability = probabilityData.Storage_0Obstacles_1ToolsChance2.GetRandomizedData (false, indicesExperiencedReassignment);
				if (probability != null) {
					var currentType = probability.GetDataIndex();
					switch (currentType) {
					case 0: {
						if (itemIds.Count > 0) {
							var index = GameState.RandomNumber (0, itemIds.Count);
							var itemRef = new MedicineRef(MedicineType.Special, itemIds[index]);
							itemIds.RemoveAt(index);
							var reward = GetItemReward (itemRef, probabilityData.toolsQuantityRangeChancePerUniqueItem2.GetRandomizedData (true));
							if (reward != null) {
								rewards.Add(reward);
							}
							// A slot is used up even when the rolled quantity gave no reward. For
							// example, with a count of 3 and one zero roll, only two item rewards
							// are added.
							uniqueItemCount--;
						}
						else if (!indicesExperiencedReassignment.Contains(currentType)) {
							indicesExperiencedReassignment.Add(currentType);
						}
						break;
					}
					case 1: {
						if (itemIds2.Count > 0) {
							var index = GameState.RandomNumber (0, itemIds2.Count);
							var itemRef = new MedicineRef(MedicineType.Special, itemIds2[index]);
							itemIds2.RemoveAt(index);
							var reward = GetItemReward (itemRef, probabilityData.toolsQuantityRangeChancePerUniqueItem2.GetRandomizedData (true));
							if (reward != null) {
								rewards.Add(reward);
							}
							uniqueItemCount--;
						}
						else if (!indicesExperiencedReassignment.Contains(currentType)) {
							indicesExperiencedReassignment.Add(currentType);
						}
						break;
					}
					}
				}
				else {
					break;
				}
			}
		}
		
		// Spice tiers are keyed 1 to 3 and filled with the enhanced items available on the current
		// level.
		var spiceUniqueCountRange = probabilityData.spicesUniqueQuantityRange2.GetRandomizedData (true);
		if (spiceUniqueCountRange != null) {
			Dictionary<int, List<MedicineRef>> tierSpiceItemsHolder = new Dictionary<int, List<MedicineRef>> () {
				{1, ResourcesHolder.Get ().GetEnhancedItemsByTierOnCurrentLevel(1)},
				{2, ResourcesHolder.Get ().GetEnhancedItemsByTierOnCurrentLevel(2)},
				{3, ResourcesHolder.Get ().GetEnhancedItemsByTierOnCurrentLevel(3)}
			};
			var uniqueItemCount = spiceUniqueCountRange.GetRandomizedValue ();
			var indicesExperiencedReassignment = new List<int>();
			// Unlike the item loop, this loop has no pool-empty check. It ends only when the count
			// runs out or a draw returns null.
			while (uniqueItemCount > 0) {
				var probability = probabilityData.Spice_tier_1Spice_tier_2Spice_tier3Chance3.GetRandomizedData (false, indicesExperiencedReassignment);
				if (probability != null) {
					var spiceTier = probability.GetDataIndex ();
					// Data indices are zero-based while the tier keys start at 1, so index 2
					// selects tier 3.
					var actualTier = spiceTier + 1;
					if (tierSpiceItemsHolder.ContainsKey (actualTier) && tierSpiceItemsHolder[actualTier] != null && tierSpiceItemsHolder [actualTier].Count > 0) {
						var index = GameState.RandomNumber (0, tierSpiceItemsHolder [actualTier].Count);
						var spiceRef = tierSpiceItemsHolder [actualTier] [index];
						var reward = GetItemReward (spiceRef, probabilityData.SpiceQuantityRangeChancePerUniqueItem2.GetRandomizedData(true));
						if (reward != null) {
							rewards.Add(reward);
							// A spice is removed only when it produced a reward. A spice whose
							// quantity rolled zero stays in its tier and can be drawn again.
							tierSpiceItemsHolder [actualTier].RemoveAt(index);
						}
						uniqueItemCount--;
					}
					else if (!indicesExperiencedReassignment.Contains(spiceTier)) {
						indicesExperiencedReassignment.Add(spiceTier);
					}
				}
				else {
					break;
				}
			}
		}
		
		// Only whether this roll is null matters; its value is not used.
		var diamondsChance = probabilityData.DiamondsChance.GetRandomizedData (true);
		if (diamondsChance != null) {
			var reward = GetDiamondReward(probabilityData.Diamonds_spender.GetRandomizedData (true), probabilityData.Diamonds_usedDiamondsRecently.GetRandomizedData(true), probabilityData.Diamonds_returningPlayer.GetRandomizedData (true), probabilityData.Diamonds_regularPlayer.GetRandomizedData(true), (float)probabilityData.ReturningPlayerTime.Value);
			if (reward != null) {
				rewards.Add(reward);
			}
		}
		
		return rewards;
	}
	
	private static BeautyPackReward GetItemReward (MedicineRef medicineRef, BaseConfigGenerator.IRandomizedData randomizedData) {
		if (randomizedData != null) {
			var actualValue = randomizedData.GetRandomizedValue ();
			if (actualValue > 0) {
				var minMaxChanceData = (BaseConfigGenerator.MinMaxChanceData)randomizedData;
				if (minMaxChanceData != null) {
					return new BeautyPackReward(new GiftRewardMixture(actualValue, medicineRef), minMaxChanceData.Min, minMaxChanceData.Max);
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Tables are tried in a fixed order: spender, recent diamond use, returning player, then
	/// regular. The first table that yields a reward wins.
	/// </summary>
	private static BeautyPackReward GetDiamondReward (BaseConfigGenerator.IRandomizedData spenderData, BaseConfigGenerator.IRandomizedData recentlyDiamondUsedData, BaseConfigGenerator.IRandomizedData returningPlayerData, BaseConfigGenerator.IRandomizedData regularData, float TimeValueData) {
		// A player with purchases whose spender roll gives no reward falls through to the next
		// tables.
		if (GameState.Get ().IAPPurchasesCount > 0) {
			var reward = GetSingleDiamondReward (spenderData);
			if (reward != null) {
				return reward;
			}
		}
		if (GameState.Get ().DiamondUsedLately) {
			var reward = GetSingleDiamondReward (recentlyDiamondUsedData);
			if (reward != null) {
				return reward;
			}
		}
		// The player counts as returning only when ReturnTime is strictly greater than the
		// ReturningPlayerTime threshold.
		if (GameState.Get ().ReturnTime > TimeValueData) {
			var reward = GetSingleDiamondReward (returningPlayerData);
			if (reward != null) {
				return reward;
			}
		}
		// The regular table is the fallback for every player. If it also yields nothing, the pack
		// has no diamond reward.
		var regularReward = GetSingleDiamondReward (regularData);
		if (regularReward != null) {
			return regularReward;
		}
		return null;
	}
	
	/// <summary>
	/// Mirrors GetItemReward, but wraps the rolled amount as diamonds instead of an item.
	/// </summary>
	private static BeautyPackReward GetSingleDiamondReward (BaseConfigGenerator.IRandomizedData data) {
		if (data != null) {
			var actualValue = data.GetRandomizedValue ();
			if (actualValue > 0) {
				var minMaxChanceData = (BaseConfigGenerator.MinMaxChanceData)data;
				if (minMaxChanceData != null) {
					return new BeautyPackReward(new GiftRewardDiamond(actualValue), minMaxChanceData.Min, minMaxChanceData.Max);
				}
			}
		}
		return null;
	}
}
