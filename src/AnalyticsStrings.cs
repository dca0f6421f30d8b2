/*
 * Holds fixed analytics data: identifier strings for rewards and key strings, plus two lookup
 * tables over the analytics enums. One table lists, for each daily item event, the report sources
 * that belong to it. The other folds many fine-grained economy sources into fewer report sources.
 * Both tables are built once, when the class is first used, through collection initializers. No
 * method here runs any logic, so callers read these members directly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static class with no instance; its static fields are set in textual order when the type
/// initializes, so an exception in any initializer surfaces as a TypeInitializationException on
/// first access to any member.
/// </summary>
public static class AnalyticsStrings
{
	//For analytics manager
	private const string GCM = "YOUR_GCM_SENDER_ID";
	/// <summary>
	/// Identifiers for the two currency reward kinds; the values are plain lowercase words rather
	/// than enum names.
	/// </summary>
	public static readonly string RewardCoin = "coin";
	public static readonly string RewardDiamond = "diamond";
	/// <summary>
	/// Identifiers for rewarded-ad placements; each value is the snake_case form of its field name
	/// with a reward_ad_ prefix.
	/// </summary>
	public static readonly string RewardAdBillboard = "reward_ad_billboard";
	public static readonly string RewardAdBillboardDiamond = "reward_ad_billboard_diamond";
	public static readonly string RewardAdBubbleBoy = "reward_ad_bubbleboy";
	public static readonly string RewardAdDailyQuest = "reward_ad_dailyquest";
	public static readonly string RewardAdCoins = "reward_ad_coins";
	/// <summary>
	/// Key strings whose values repeat their field names letter for letter, so any text comparison
	/// against them must use that exact spelling, including CASHE and KYE.
	/// </summary>
	public static readonly string CHAPTER_START_LEVELS_JSON = "CHAPTER_START_LEVELS_JSON"; //analytics;
	                                                                                       // variables

	public static readonly string ITEMS_AQUIRED_CASHE_JSON = "ITEMS_AQUIRED_CASHE_JSON"; //cashe
	                                                                                    // for
	                                                                                    // items
	                                                                                    // got

	public static readonly string LAST_SESSION_TIME_KYE = "LAST_SESSION_TIME_KYE";
	/// <summary>
	/// Session key strings; the values are compared as text, so the field name can change without
	/// changing the key, but the value cannot.
	/// </summary>
	public static readonly string LAST_SESSION_ID_KYE_JSON = "LAST_SESSION_ID_KYE_JSON";
	public static readonly string SESSION_COUNT_JSON = "SESSION_COUNT_JSON";
	public static readonly string FIRST_SESSION_TIME_KYE = "FIRST_SESSION_TIME_KYE";
	public static readonly string LAST_SESSION_TIME_KYE_END = "FIRST_SESSION_TIME_KYE_END";

	/// <summary>
	/// Maps each of nine daily item events to the report sources listed for it, for example
	/// dayCoins has sixteen sources from SingleTreatment to Other, while dayDecorations has six.
	/// Every list includes Compromised and Other. The initializer calls Add for each entry, so a
	/// repeated event key would throw ArgumentException during type initialization; within an
	/// array, order and repeats are not checked.
	/// </summary>
	public static Dictionary<DeltaDNAEvent, ReportSource[]> ItemReportSources
		= new Dictionary<DeltaDNAEvent, ReportSource[]>
			{
				{
					DeltaDNAEvent.dayCoins, new[]
					{
						ReportSource.SingleTreatment,
						ReportSource.DoubleTreatment,
						ReportSource.TrippleTreatment,
						ReportSource.SmallTalk,
						ReportSource.IncomeStation,
						ReportSource.Pharmacy,
						ReportSource.DailyReward,
						ReportSource.IAP,
						ReportSource.SocialBox,
						ReportSource.ChapterBox,
						ReportSource.LevelUpGift,
						ReportSource.Treasure,
						ReportSource.MissingCoins,
						ReportSource.PlantField,
						ReportSource.Compromised,
						ReportSource.Other
					}
				},

				{
					DeltaDNAEvent.dayDiamonds, new[]
					{
						ReportSource.DailyReward,
						ReportSource.IAP,
						ReportSource.RewardedVideo,
						ReportSource.ChapterBox,
						ReportSource.LevelUpGift,
						ReportSource.Treasure,
						ReportSource.Pharmacy,
						ReportSource.EnlargeQueue,
						ReportSource.SpeedUpBuilding,
						ReportSource.SpeedUpCollectible,
						ReportSource.SpeedUpPlantField,
						ReportSource.SpeedUpProduction,
						ReportSource.SpeedUpTreatmentRelax,
						ReportSource.MissingResourcesObstacle,
						ReportSource.MissingResources,
						ReportSource.MissingResourcesStorage,
						ReportSource.Compromised,
						ReportSource.Other
					}
				},

				{
					DeltaDNAEvent.dayXP, new[]
					{
						ReportSource.Build,
						ReportSource.BuildingUpgrade,
						ReportSource.SingleTreatment,
						ReportSource.TrippleTreatment,
						ReportSource.DoubleTreatment,
						ReportSource.MapCollectibles,
						ReportSource.Production,
						ReportSource.PlantField,
						ReportSource.Helping,
						ReportSource.Compromised,
						ReportSource.Other
					}
				},

				{
					DeltaDNAEvent.dayElixirs, new[]
					{
						ReportSource.MissingResources,
						ReportSource.Production,
						ReportSource.SingleTreatment,
						ReportSource.DoubleTreatment,
						ReportSource.TrippleTreatment,
						ReportSource.LevelUpGift,
						ReportSource.Pharmacy,
						ReportSource.ChapterBox,
						ReportSource.Compromised,
						ReportSource.Other
					}
				},

				{
					DeltaDNAEvent.dayMedicines, new[]
					{
						ReportSource.MissingResources,
						ReportSource.SingleTreatment,
						ReportSource.DoubleTreatment,
						ReportSource.TrippleTreatment,
						ReportSource.LevelUpGift,
						ReportSource.ChapterBox,
						ReportSource.Compromised,
						ReportSource.Other
					}
				},

				{
					DeltaDNAEvent.dayObstacleTools, new[]
					{
						ReportSource.MissingResources,
						ReportSource.BonusItem,
						ReportSource.DoubleTreatment,
						ReportSource.TrippleTreatment,
						ReportSource.LevelUpGift,
						ReportSource.Pharmacy,
						ReportSource.ChapterBox,
						ReportSource.Compromised,
						ReportSource.Other
					}
				},

				{
					DeltaDNAEvent.dayStorageTools, new[]
					{
						ReportSource.MissingResources,
						ReportSource.BonusItem,
						ReportSource.DoubleTreatment,
						ReportSource.TrippleTreatment,
						ReportSource.LevelUpGift,
						ReportSource.Pharmacy,
						ReportSource.ChapterBox,
						ReportSource.Compromised,
						ReportSource.Other
					}
				},

				{
					DeltaDNAEvent.dayCollectibles, new[]
					{
						ReportSource.MissingResources,
						ReportSource.MapCollectibles,
						ReportSource.LevelUpGift,
						ReportSource.DoubleTreatment,
						ReportSource.TrippleTreatment,
						ReportSource.Pharmacy,
						ReportSource.ChapterBox,
						ReportSource.Compromised,
						ReportSource.Other
					}
				},

				{
					DeltaDNAEvent.dayDecorations, new[]
					{
						ReportSource.Build,
						ReportSource.LevelUpGift,
						ReportSource.Pharmacy,
						ReportSource.Compromised,
						ReportSource.IAP,
						ReportSource.Other
					}
				}
			};

	/// <summary>
	/// Many-to-one alias table from EconomySource to ReportSource: for example both Treatment and
	/// Diagnose become SingleTreatment, MediumBox becomes DoubleTreatment and BigBox becomes
	/// TrippleTreatment, and all eleven pharmacy entries become Pharmacy. Reading an unlisted
	/// EconomySource with the indexer throws KeyNotFoundException, while TryGetValue returns false.
	/// A repeated key in the initializer would throw ArgumentException at type initialization.
	/// </summary>
	public static Dictionary<EconomySource, ReportSource> AliasEconomySources
		= new Dictionary<EconomySource, ReportSource>
		{
			{ EconomySource.IAP, ReportSource.IAP },
			{ EconomySource.IAPShopBundle, ReportSource.IAP },
			{ EconomySource.RewardedVideo, ReportSource.RewardedVideo },

			//Pharmacy
			{ EconomySource.PharmacyAdvert, ReportSource.Pharmacy },
			{ EconomySource.PharmacyBuy, ReportSource.Pharmacy },
			{ EconomySource.PharmacyExtendSlots, ReportSource.Pharmacy },
			{ EconomySource.PharmacyExtendSlotsFriendsOffers, ReportSource.Pharmacy },
			{ EconomySource.PharmacyExtendSlotsGlobalOffers, ReportSource.Pharmacy },
			{ EconomySource.PharmacyItemPurchased, ReportSource.Pharmacy },
			{ EconomySource.PharmacyItemSold, ReportSource.Pharmacy },
			{ EconomySource.PharmacyRefresh, ReportSource.Pharmacy },
			{ EconomySource.PharmacyRefund, ReportSource.Pharmacy },
			{ EconomySource.RollbackPharmacyCollect, ReportSource.Pharmacy },
			{ EconomySource.PharmacySell, ReportSource.Pharmacy },

			{ EconomySource.Tutorial, ReportSource.Other },
			{ EconomySource.LevelUpGift, ReportSource.LevelUpGift },
			{ EconomySource.DailyQuestReward, ReportSource.DailyReward },
			{ EconomySource.ProductionMachine, ReportSource.Production },
			{ EconomySource.BonusItem, ReportSource.BonusItem },
			{ EconomySource.BuildingBuilt, ReportSource.Build },
			{ EconomySource.DrawerPurchase, ReportSource.Build },
			{ EconomySource.DrawerPurchaseAfterMissing, ReportSource.Build },
			{ EconomySource.ElixirStorageUpgrade, ReportSource.BuildingUpgrade },
			{ EconomySource.Lvl2LastStepCompleted, ReportSource.Other },
			{ EconomySource.MapExpand, ReportSource.MapExpand },
			{ EconomySource.PlantProduced, ReportSource.MapCollectibles },
			{ EconomySource.MedicineProduced, ReportSource.Production },
			{ EconomySource.Treatment, ReportSource.SingleTreatment },
			{ EconomySource.BigBox, ReportSource.TrippleTreatment },
			{ EconomySource.MediumBox, ReportSource.DoubleTreatment },
			{ EconomySource.ChapterBox, ReportSource.ChapterBox },
			{ EconomySource.Treasure, ReportSource.Treasure },
			{ EconomySource.SocialBox, ReportSource.SocialBox },
			{ EconomySource.Other, ReportSource.Other },
			{ EconomySource.EnlargeQueue, ReportSource.EnlargeQueue },
			{ EconomySource.SpeedUpDiagnose, ReportSource.SpeedUpTreatmentRelax },
			{ EconomySource.SpeedUpProbeTable, ReportSource.SpeedUpPlantField },
			{ EconomySource.SpeedUpProduction, ReportSource.SpeedUpProduction },
			{ EconomySource.SpeedUpBuilding, ReportSource.SpeedUpBuilding },
			{ EconomySource.SpeedUpPlantation, ReportSource.SpeedUpCollectible },
			{ EconomySource.MissingResourcesObstacle, ReportSource.MissingResourcesObstacle },
			{ EconomySource.MissingResourcesBuy, ReportSource.MissingResources },
			{ EconomySource.MissingResourcesStorage, ReportSource.MissingResourcesStorage },
			{ EconomySource.Tip, ReportSource.SmallTalk },
			{ EconomySource.PlantationHelp, ReportSource.Helping },
			{ EconomySource.MissingCoins, ReportSource.MissingCoins },
			{ EconomySource.PlantField, ReportSource.PlantField },
			{ EconomySource.ProbeTable, ReportSource.PlantField },
			{ EconomySource.ResourceSpawnerDecortion, ReportSource.IncomeStation },
			{ EconomySource.Plantation, ReportSource.MapCollectibles },
			{ EconomySource.Diagnose, ReportSource.SingleTreatment },
			{ EconomySource.SpeedUpTreatmentRelax, ReportSource.SpeedUpTreatmentRelax },
			{ EconomySource.SpeedUpTreatmentStreet, ReportSource.SpeedUpTreatmentStreet },
			{ EconomySource.CampaignReward, ReportSource.IAP },
			{ EconomySource.Compromised, ReportSource.Compromised },

			{ EconomySource.StorageUpgrade, ReportSource.BuildingUpgrade },
			{ EconomySource.ExpandField, ReportSource.MapExpand },
			{ EconomySource.SpeedUpExpandLand, ReportSource.MapExpand },
			{ EconomySource.Obstacle, ReportSource.MapExpand },
			{ EconomySource.GiftReward, ReportSource.ChapterBox }
		};
}
