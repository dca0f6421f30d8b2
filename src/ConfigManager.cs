using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MiscConfig
{
    /// <summary>
    /// Sets the base value of elixir tank in Gym
    /// </summary>
	public static int elixirTankBaseValueFallback = 30;
    private const string ELIXIR_TANK_BASE_VALUE = "elixirTankBaseValue";

    /// <summary>
    /// Sets by how much will value will increase with every gym that is upgraded
    /// </summary>
    public static int elixirTankIncrementationFallback = 10;
    private const string ELIXIR_TANK_INCREMENTATION = "elixirTankIncrementation";

    /// <summary>
    /// Sets the base value of maximum elixir that user can get
    /// </summary>
    public static int elixirStorageBaseValueFallback = 30;
    private const string ELIXIR_STORAGE_BASE_VALUE = "elixirStorageBaseValue";

    /// <summary>
    /// Sets by how much will value will increase with every gym that is upgraded
    /// </summary>
    public static int elixirStorageIncrementationFallback = 10;
    private const string ELIXIR_STORAGE_INCREMENTATION = "elixirStorageIncrementation";

    /// <summary>
    /// Sets the diamond cost of buying one extra slot in Treatment Chairs machine for certain levels
    /// </summary>
    private const string QUEUE_SLOT_COST_IN_DIAMONDS = "queueSlotCostInDiamonds";
    private const int QUEUE_SLOT_COST_IN_DIAMONDS_PARAMETERS_AMOUNT = 9;

	/// <summary>
	/// Sets the Enhancements Packs data
	/// </summary>
	private const string ENHANCEMENTS_PACKS_DATA = "enhancementsPacksData";
	private const int ENHANCEMENTS_PACKS_DATA_PARAMETERS_AMOUNT = 6;

	/// <summary>
	/// Sets the voucher cost in diamonds
	/// </summary>
	private const string VOUCHER_COST_IN_DIAMONDS = "voucherCostInDiamonds"; //enhancementsPack voucher cost

	/// <summary>
	/// Sets the minimum level for player to be able to click on Ad in Obstacle popup
	/// </summary>
	public static int minimumLevelForObstacleAdFallback = 6;
    private const string MINIMUM_LEVEL_FOR_AD_IN_OBSTACLES = "minimumLevelForObstacleAd";

    /// <summary>
    /// Sets to true if the obstacle that is being removed by Coins or Diamonds is cleareable by ads
    /// </summary>
    public static bool isShowingAdAndRegularToolAvailableFallback = true;
    private const string IS_SHOWING_TOOLS_FOR_ADS_AND_WITH_NO_ADS = "isShowingAdAndRegularToolAvailable";

	/// <summary>
	/// Sets to true If Diamonds badge in the HUD Offers window will display as a badge for the player
	/// </summary>
	public static bool hudAdOfferDiamondBadgeVisibleFallback = false;
	private const string BADGE_OVER_REMOVABLE_VISIBLE = "isBadgeOverRemovableVisible";
	private const string HUD_AD_OFFER_DIAMOND_BADGE_VISIBLE = "hud_AdOfferDiamondBadgeVisible";
	private const string HUD_AD_OFFER_COIN_BADGE_VISIBLE = "hud_AdOfferCoinBadgeVisible";

	/// <summary>
	/// Sets Probability for small talk to appear.
	/// </summary>
	private const string SMALL_TALK_PROBABILITY = "smallTalkProbability";

	/// <summary>
	/// Sets here that Ad Patient Treatment should be displayed one batch per 3 patients (and not one per level)
	/// </summary>
	private const string SHOW_AD_WATCH_TREATMENT_ROOM_BATCH_REPEATINGLY = "showAdWatchTreatmentRoomBatchRepeatingly";
    private static List<string> RELAX_ROOM_TAGS = new List<string>() { "RelaxRoom1", "RelaxRoom2", "RelaxRoom3", "RelaxRoom4", "RelaxRoom5", "RelaxRoom6", "RelaxRoom7", "RelaxRoom8", "RelaxRoom9"};

    public static bool isShowingCarBadgeFallback = false;
    private const string CAR_BADGE_VISIBILITY = "isCarBadgeVisible";

    public static MiscConfigValueData MiscConfigValues = null;

    /// <summary>
    /// Initialize required fields from parameters downloaded from cloud
    /// </summary>
    /// <param name="parameters"> The server parameters list</param>
    public static void Initialize(Dictionary<string, object> parameters)
    {
        try
        {
            // Parse reads most keys with the dictionary indexer, so one missing required key
            // throws KeyNotFoundException, and a non-numeric value throws FormatException. Either
            // one aborts the whole parse.
            MiscConfigValues = MiscConfigValueData.Parse(parameters);
        }
        catch(System.Exception ex)
        {
            // When parsing fails, only the message is logged and MiscConfigValues keeps its
            // earlier value, which is null on first start. Callers must handle null; the *Fallback
            // fields are not applied here.
            Debug.LogError(ex.Message);
        }
    }

    public class MiscConfigValueData
    {
	    private DeltaConfig.ParamsValueData queueSlotCostInDiamonds;
	    private DeltaConfig.ParamsValueData enhancementsPacksData;

		public MiscConfigValueData(int elixirTankBaseValue, int elixirTankIncrementation, int elixirStorageBaseValue, int elixirStorageIncrementation, int minimumLevelForObstacleAd, bool isShowingAdAndRegularToolAvailable = false, bool hudAdOfferDiamondBadgeVisible = false, bool badgeOverRemovableVisible = false, bool hudAdOfferCoinBadgeVisible = false, bool showAdWatchTreatmentRoomBatchRepeatingly = false, DeltaConfig.ParamsValueData queueSlotCostInDiamonds = null, string smallTalkProbability = null, DeltaConfig.ParamsValueData enhancementsPacksData = null, bool isCarBadgeVisible = false, int voucherCostInDiamonds = 1)
        {
            this.elixirTankBaseValue = elixirTankBaseValue;
            this.elixirTankIncrementation = elixirTankIncrementation;
            this.elixirStorageBaseValue = elixirStorageBaseValue;
            this.elixirStorageIncrementation = elixirStorageIncrementation;
            this.minimumLevelForObstacleAd = minimumLevelForObstacleAd;
            this.isShowingAdAndRegularToolAvailable = isShowingAdAndRegularToolAvailable;
            this.badgeOverRemovableVisible = badgeOverRemovableVisible;
            this.hudAdOfferDiamondBadgeVisible = hudAdOfferDiamondBadgeVisible;
            this.hudAdOfferCoinBadgeVisible = hudAdOfferCoinBadgeVisible;
            this.queueSlotCostInDiamonds = queueSlotCostInDiamonds;
            this.smallTalkProbability = smallTalkProbability;
            this.enhancementsPacksData = enhancementsPacksData;
            this.showAdWatchTreatmentRoomBatchRepeatingly = showAdWatchTreatmentRoomBatchRepeatingly;
            this.isCarBadgeVisible = isCarBadgeVisible;
            this.voucherCostInDiamonds = voucherCostInDiamonds;
        }

        /// <summary>
        /// Gets the base value of elixir tank in Gym
        /// </summary>
        public int elixirTankBaseValue { get; private set; }

        /// <summary>
        /// Gets by how much will value will increase with every gym that is upgraded
        /// </summary>
        public int elixirTankIncrementation { get; private set; }

        /// <summary>
        /// Gets the base value of maximum elixir that user can get
        /// </summary>
        public int elixirStorageBaseValue { get; private set; }

        /// <summary>
        /// Gets by how much will value will increase with every gym that is upgraded
        /// </summary>
        public int elixirStorageIncrementation { get; private set; }

        /// <summary>
        /// Gets Voucher Cost in Diamonds
        /// </summary>
        public int voucherCostInDiamonds { get; private set; }

		/// <summary>
		/// Gets the minimum level for player to be able to click on Ad in Obstacle popup
		/// </summary>
		public int minimumLevelForObstacleAd { get; private set; }

        /// <summary>
        /// Gets to true if the obstacle that is being removed by Coins or Diamonds is cleareable by ads
        /// </summary>
        public bool isShowingAdAndRegularToolAvailable { get; private set; }

		/// <summary>
		/// Gets to true If a badge over removable items should be visible
		/// </summary>
		public bool badgeOverRemovableVisible { get; private set; }


		/// <summary>
		/// Gets to true If Diamonds badget in the HUD Offers windw will display as a badge for the player
		/// </summary>
		public bool hudAdOfferDiamondBadgeVisible { get; private set; }

		/// <summary>
		/// Gets to true If Coin badget in the HUD Offers windw will display as a badge for the player
		/// </summary>
		public bool hudAdOfferCoinBadgeVisible { get; private set; }

		/// <summary>
		/// Gets small talk probability
		/// </summary>
		public string smallTalkProbability { get; private set; }

		/// <summary>
		/// Gets true if the Ad Treatment room should be displayed as a one batch for every 3 batches, false if it should be a regular batch for every level
		/// </summary>
		public bool showAdWatchTreatmentRoomBatchRepeatingly { get; private set; }

        /// <summary>
        /// Gets to true If Car badget in the Car Wash Machine will display as a badge for the player
        /// </summary>
        public bool isCarBadgeVisible { get; private set; }

        /// <summary>
        /// Gets by how much diamonds will treatment chair queue slot X cost
        /// </summary>
        public int GetQueueSlotCostInDiamondPerLevel(int slotIndex)
        {
            // Slots past the end of the table are clamped to the last entry. With the built-in
            // table, slot 12 costs 100, the same as slot 8. A negative slotIndex throws
            // IndexOutOfRangeException.
            float[] queueSlotCostPerLevelValues = new float[QUEUE_SLOT_COST_IN_DIAMONDS_PARAMETERS_AMOUNT];
			if (queueSlotCostInDiamonds == null)
			{
				// This table is used only when the cloud list was null, meaning the key held the
				// wrong number of values. Its first two slots cost nothing.
				queueSlotCostPerLevelValues = new float[]
				{ 0 /*fixed cost*/, 0 /*fixed cost*/, 20, 25, 32, 41, 55, 74, 100};
			}
			else
			{
				queueSlotCostPerLevelValues = queueSlotCostInDiamonds.Parameters;
			}

            if (slotIndex > queueSlotCostPerLevelValues.Length - 1)
            {
                return (int)queueSlotCostPerLevelValues[queueSlotCostPerLevelValues.Length - 1];
            }

            return (int)queueSlotCostPerLevelValues[slotIndex];
        }

		/// <summary>
		/// Gets the Enhancements Packs data
		/// </summary>
		public float[] GetEnhancementsPacksData()
		{
			if (enhancementsPacksData == null)
			{
				// Null means the key was absent or malformed. Callers must check for null before
				// indexing the array.
				return null;
			}

			return enhancementsPacksData.Parameters;
		}

		public static MiscConfigValueData Parse(Dictionary<string, object> parameters)
        {
            // Numbers go through Convert.ToSingle and then a cast to int, so a decimal value
            // truncates toward zero. For example, "30.9" gives 30 and "-2.5" gives -2.
            int baseTankValue = (int)Convert.ToSingle(parameters[ELIXIR_TANK_BASE_VALUE]);
            int tankIncrementation = (int)Convert.ToSingle(parameters[ELIXIR_TANK_INCREMENTATION]);
            int baseStorageValue = (int)Convert.ToSingle(parameters[ELIXIR_STORAGE_BASE_VALUE]);
            int storageIncrementation = (int)Convert.ToSingle(parameters[ELIXIR_STORAGE_INCREMENTATION]);
            int minimumLevelForObstacleAd = (int)Convert.ToSingle(parameters[MINIMUM_LEVEL_FOR_AD_IN_OBSTACLES]);
            bool isShowingAdAndRegularToolAvailable = Convert.ToBoolean(parameters[IS_SHOWING_TOOLS_FOR_ADS_AND_WITH_NO_ADS]);
			bool badgeOverRemovableVisible = Convert.ToBoolean(parameters[BADGE_OVER_REMOVABLE_VISIBLE]);
			bool hudAdOfferDiamondBadgeVisible = Convert.ToBoolean(parameters[HUD_AD_OFFER_DIAMOND_BADGE_VISIBLE]);
			bool hudAdOfferCoinBadgeVisible = Convert.ToBoolean(parameters[HUD_AD_OFFER_COIN_BADGE_VISIBLE]);
			int voucherCostInDiamonds = (int)Convert.ToSingle(parameters[VOUCHER_COST_IN_DIAMONDS]);
            // The queue slot list must hold exactly 9 "/"-separated values. With any other count
            // ParamsValueData.Parse returns null, and GetQueueSlotCostInDiamondPerLevel then uses
            // its built-in table. A missing key still throws.
            DeltaConfig.ParamsValueData queueSlotCostInDiamonds = DeltaConfig.ParamsValueData.Parse(parameters[QUEUE_SLOT_COST_IN_DIAMONDS].ToString(), QUEUE_SLOT_COST_IN_DIAMONDS_PARAMETERS_AMOUNT);
			DeltaConfig.ParamsValueData enhancementsPacksData = null;
			// The enhancements pack entry is optional. When the key is absent the field stays null
			// and GetEnhancementsPacksData returns null. When present, it needs exactly 6 values
			// or it is also null.
			if (parameters.ContainsKey(ENHANCEMENTS_PACKS_DATA))
			{
				enhancementsPacksData = DeltaConfig.ParamsValueData.Parse(parameters[ENHANCEMENTS_PACKS_DATA].ToString(), ENHANCEMENTS_PACKS_DATA_PARAMETERS_AMOUNT);
			}
			string smallTalkProbability = Convert.ToString(parameters[SMALL_TALK_PROBABILITY]);
			bool showAdWatchTreatmentRoomBatchRepeatingly = Convert.ToBoolean(parameters[SHOW_AD_WATCH_TREATMENT_ROOM_BATCH_REPEATINGLY]);

            // The car badge key is the only boolean here that may be absent. Without it, the value
            // comes from isShowingCarBadgeFallback as it stands at parse time.
            bool isShowingCarBadge = isShowingCarBadgeFallback;
            if (parameters.ContainsKey(CAR_BADGE_VISIBILITY))
            {
                isShowingCarBadge = Convert.ToBoolean(parameters[CAR_BADGE_VISIBILITY]);
            }

            // The constructor takes the diamond badge flag before the removable badge flag, while
            // the local values above are read in the opposite order. Keep the argument order in
            // step with the constructor signature when adding parameters.
            return new MiscConfigValueData(baseTankValue, tankIncrementation, baseStorageValue, storageIncrementation, minimumLevelForObstacleAd, isShowingAdAndRegularToolAvailable, hudAdOfferDiamondBadgeVisible, badgeOverRemovableVisible, hudAdOfferCoinBadgeVisible, showAdWatchTreatmentRoomBatchRepeatingly, queueSlotCostInDiamonds, smallTalkProbability, enhancementsPacksData, isShowingCarBadge, voucherCostInDiamonds);
        }
    }
}

public class NewSaveConfig
{

    private const string NEW_SAVE_DIAMONDS_VALUE_PARAMETER = "newSaveDiamondsValue";
    private const string NEW_SAVE_COINS_VALUE_PARAMETER = "newSaveCoinsValue";

    public static NewSaveConfigValueData NewSaveConfigValues = null;

    /// <summary>
    /// Initialize required fields from parameters downloaded from cloud
    /// </summary>
    /// <param name="parameters"> The server parameters list</param>
    public static void Initialize(Dictionary<string, object> parameters)
    {
        try
        {
            // A missing key or a non-numeric value is only logged. NewSaveConfigValues then stays
            // null on first start.
            NewSaveConfigValues = NewSaveConfigValueData.Parse(parameters);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    public class NewSaveConfigValueData
    {

        public NewSaveConfigValueData(int diamondsValue, int coinsValue)
        {
            DiamondsValue = diamondsValue;
            CoinsValue = coinsValue;
        }

        public int DiamondsValue { get; private set; }
        public int CoinsValue { get; private set; }

        public static NewSaveConfigValueData Parse(Dictionary<string, object> parameters)
        {
            // Decimal values are truncated by the int cast. For example, "150.7" gives 150
            // diamonds.
            int diamondsValue = (int)Convert.ToSingle(parameters[NEW_SAVE_DIAMONDS_VALUE_PARAMETER]);
            int coinsValue = (int)Convert.ToSingle(parameters[NEW_SAVE_COINS_VALUE_PARAMETER]);

            return new NewSaveConfigValueData(diamondsValue, coinsValue);
        }
    }
}

public class LevelUpConfig
{
    private const string CONCIERGE_PARAMETERS = "enhancementLevel6Rewards";
    private const int GROUPED_PARAMETERS_FIELD_AMOUNT = 3;

    public static LevelUpValue levelUpValues;

    /// <summary>
    /// Initialize required fields from parameters downloaded from cloud
    /// </summary>
    /// <param name="parameters"> The server parameters list</param>
    public static void Initialize(Dictionary<string, object> parameters)
    {
        try
        {
            // A missing key throws and is logged, leaving levelUpValues unchanged. A wrong value
            // count returns null without any log.
            levelUpValues = LevelUpValue.Parse(parameters);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    public class LevelUpValue
    {

        private DeltaConfig.ParamsValueData levelUpData;

        public LevelUpValue(DeltaConfig.ParamsValueData levelUpData)
        {
            this.levelUpData = levelUpData;
        }

        public float[] GetLevelUpData()
        {
            if (levelUpData == null) return null;
            return levelUpData.Parameters;
        }

        public static LevelUpValue Parse(Dictionary<string, object> parameters)
        {
            // The reward string must contain exactly 3 "/"-separated numbers. For example,
            // "10/5/2" gives [10, 5, 2], while "10/5" gives null.
            DeltaConfig.ParamsValueData data = DeltaConfig.ParamsValueData.Parse(parameters[CONCIERGE_PARAMETERS].ToString(), GROUPED_PARAMETERS_FIELD_AMOUNT);
            if (data != null)
            {
                return new LevelUpValue(data);
            }
                        
            return null;
        }
    }
}

public class LockedFeaturesConfig
{
	private const string RELAX_ROOM_3_VALUE = "relaxRoom3Values";
	private const string RELAX_ROOM_9_VALUE = "relaxRoom9Values";
	private const string RELAX_ROOM_7_VALUE = "relaxRoom7Values";
	private const string BRIDGE_VALUE = "bridgeValues";
	private const string SALT_ZONE_VALUE = "saltZoneValues";
	private const string CLAY_ZONE_VALUE = "clayZoneValues";
	private const string ORCHARD_VALUE = "orchardValues";
	private const string CHAMPAGNE_BAR_VALUE = "champagneBarValues";
	private const string COFFEE_KIOSK_VALUE = "coffeeKioskValues";
	private const string GREEN_BAR_VALUE = "greenBarValues";
	private const string JUICE_BAR_VALUE = "juiceBarValues";
	private const string SNACK_BAR_VALUE = "snackBarValues";
	private const string CONCIERGE_VALUE = "conciergeValues";

	public static LockedFeatureConfigValueData LockedFeatureConfigValues = null;

	/// <summary>
	/// Initialize required fields from parameters downloaded from cloud
	/// </summary>
	/// <param name="parameters"> The server parameters list</param>
	public static void Initialize(Dictionary<string, object> parameters)
	{
		try
		{
			LockedFeatureConfigValues = LockedFeatureConfigValueData.Parse(parameters);
		}
		catch
		{
			// Unlike the other configs, a failed parse is not logged. It falls back to an instance
			// whose values are all null, so LockedFeatureConfigValues is never null after
			// Initialize.
			LockedFeatureConfigValues = new LockedFeatureConfigValueData();
		}
	}
	
	public class LockedFeatureConfigValueData
	{
		public LockedFeatureConfigValueData(string relaxRoom3Values = null, string relaxRoom9Values = null, string relaxRoom7Values = null, string bridgeValues = null, string saltZoneValues = null, string clayZoneValues = null, string orchardValues = null, string incomeStationChampagneBarValues = null, string incomeStationCoffeeKioskValues = null, string incomeStationGreenBarValues = null, string incomeStationJuiceBarValues = null, string incomeStationSnackBarValues = null, string conciergeValues = null)
		{
			this.relaxRoom3_Values = relaxRoom3Values;
			this.relaxRoom9_Values = relaxRoom9Values;
			this.relaxRoom7_Values = relaxRoom7Values;
			this.bridge_Values = bridgeValues;
			this.saltZone_Values = saltZoneValues;
			this.clayZone_Values = clayZoneValues;
			this.orchard_Values = orchardValues;
			this.incomeStation_champagne_bar_Values = incomeStationChampagneBarValues;
			this.incomeStation_coffee_kiosk_Values = incomeStationCoffeeKioskValues;
			this.incomeStation_green_bar_Values = incomeStationGreenBarValues;
			this.incomeStation_juice_bar_Values = incomeStationJuiceBarValues;
			this.incomeStation_snack_bar_Values = incomeStationSnackBarValues;
			this.concierge_Values = conciergeValues;
		}
		
		/// <summary>
		/// Gets whether RelaxRoom3 should be visible
		/// </summary>
        public string relaxRoom3_Values { get; private set; }

		/// <summary>
		/// Gets whether RelaxRoom9 should be visible
		/// </summary>
        public string relaxRoom9_Values { get; private set; }

		/// <summary>
		/// Gets whether RelaxRoom7 should be visible
		/// </summary>
        public string relaxRoom7_Values { get; private set; }

		/// <summary>
		/// Gets whether Bridge should be visible
		/// </summary>
        public string bridge_Values { get; private set; }

		/// <summary>
		/// Gets whether SaltZone should be visible
		/// </summary>
        public string saltZone_Values { get; private set; }

		/// <summary>
		/// Gets whether ClayZone should be visible
		/// </summary>
        public string clayZone_Values { get; private set; }

		/// <summary>
		/// Gets whether Orchard should be visible
		/// </summary>
        public string orchard_Values { get; private set; }

		/// <summary>
		/// Gets whether IncomeStationChampagneBar should be visible
		/// </summary>
        public string incomeStation_champagne_bar_Values { get; private set; }

		/// <summary>
		/// Gets whether IncomeStationCoffeeKiosk should be visible
		/// </summary>
        public string incomeStation_coffee_kiosk_Values { get; private set; }

		/// <summary>
		/// Gets whether IncomeStationGreenBar should be visible
		/// </summary>
        public string incomeStation_green_bar_Values { get; private set; }

		/// <summary>
		/// Gets whether IncomeStationJuiceBar should be visible
		/// </summary>
        public string incomeStation_juice_bar_Values { get; private set; }

		/// <summary>
		/// Gets whether IncomeStationSnackBar should be visible
		/// </summary>
        public string incomeStation_snack_bar_Values { get; private set; }

		/// <summary>
		/// Gets whether Concierge should be visible
		/// </summary>
        public string concierge_Values { get; private set; }

		/// <summary>
		/// Gets whether Cosmetic should be visible
		/// </summary>
        public string beautique_Values { get; private set; }

		/// <summary>
		/// Gets whether CosmeticStore should be visible
		/// </summary>
        public string cosmeticStore_Values { get; private set; }

		/// <summary>
		/// Gets whether Global Event should be visible
		/// </summary>
        public string globalEvent_Values { get; private set; }

		/// <summary>
		/// Gets whether Vip Chairs should be visible
		/// </summary>
        public string vip_Values { get; private set; }

		/// <summary>
		/// Gets whether YogaOnTheBeach should be visible
		/// </summary>
        public string yogaBeach_Values { get; private set; }

		/// <summary>
		/// Gets whether GrandHotel should be visible
		/// </summary>
        public string grandHotel_Values { get; private set; }

		/// <summary>
		/// Gets whether University should be visible
		/// </summary>
        public string university_Values { get; private set; }

		/// <summary>
		/// Gets whether RelaxRoom should be visible
		/// </summary>
        public string relaxRoom_Values { get; private set; }

		/// <summary>
		/// Gets whether IncomeStation should be visible
		/// </summary>
        public string incomeStation_Values { get; private set; }

		public static LockedFeatureConfigValueData Parse(Dictionary<string, object> parameters)
		{
			// Each key is required: a missing one throws and triggers the all-null fallback. A key
			// present with a null value becomes an empty string through Convert.ToString.
			string relaxRoom3_Values = Convert.ToString(parameters[RELAX_ROOM_3_VALUE]);
			string relaxRoom9_Values = Convert.ToString(parameters[RELAX_ROOM_9_VALUE]);
			string relaxRoom7_Values = Convert.ToString(parameters[RELAX_ROOM_7_VALUE]);
			string bridge_Values = Convert.ToString(parameters[BRIDGE_VALUE]);
			string saltZone_Values = Convert.ToString(parameters[SALT_ZONE_VALUE]);
			string clayZone_Values = Convert.ToString(parameters[CLAY_ZONE_VALUE]);
			string orchard_Values = Convert.ToString(parameters[ORCHARD_VALUE]);
			string incomeStation_champagne_bar_Values = Convert.ToString(parameters[CHAMPAGNE_BAR_VALUE]);
			string incomeStation_coffee_kiosk_Values = Convert.ToString(parameters[COFFEE_KIOSK_VALUE]);
			string incomeStation_green_bar_Values = Convert.ToString(parameters[GREEN_BAR_VALUE]);
			string incomeStation_juice_bar_Values = Convert.ToString(parameters[JUICE_BAR_VALUE]);
			string incomeStation_snack_bar_Values = Convert.ToString(parameters[SNACK_BAR_VALUE]);
			string concierge_Values = Convert.ToString(parameters[CONCIERGE_VALUE]);
			return new LockedFeatureConfigValueData(relaxRoom3_Values, relaxRoom9_Values, relaxRoom7_Values, bridge_Values, saltZone_Values, clayZone_Values, orchard_Values, incomeStation_champagne_bar_Values, incomeStation_coffee_kiosk_Values, incomeStation_green_bar_Values, incomeStation_juice_bar_Values, incomeStation_snack_bar_Values, concierge_Values);
		}
	}
}
