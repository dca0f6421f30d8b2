using System.Collections.Generic;
using Hospital;
using UnityEngine;

/// <summary>
/// The balance formulas of the game in one place. Each reads its figures from the remote configs
/// (MiscConfig, ClientWavesConfig, BeautyPackConfig, ConciergeConfig, ClientWaveRewardConfig,
/// RelaxHutGiftConfig, AdGuyOfferConfig, SmallTalkConfig, TreatmentRoomConfig) and, when a config
/// did not arrive, from the bundled defaults (the *Fallback fields, AlgorithmHolderValuesDatabase
/// and FallbackConfigManager). A feature with neither a config nor a default stays locked.
/// </summary>
public static class AlgorithmHolder
{
    public enum AlgorithmGiftPackType
    {
        ChapterGift,
    }

    /// <summary>
    /// Share of a relax client's waiting time left at which the "leaving soon" badge shows: with
    /// 300 s of waiting, the badge shows for the last 60 s.
    /// </summary>
    private const float RELAX_ROOM_BADGE_TIME_PERCENT_TO_ACTIVATE = 0.2f;

    /// <summary>
    /// Level used for a feature whose unlock level came neither from a config nor a default.
    /// </summary>
    private const int LOCKED_LEVEL = int.MaxValue;

    /// <summary>
    /// Wave interval used when no wave config and no default arrived: waves never come. Half of
    /// int.MaxValue, so adding it to a timestamp cannot overflow.
    /// </summary>
    private const int LOCKED_INTERVAL = int.MaxValue / 2;

    /// <summary>
    /// Coins per player level that a land expansion costs.
    /// </summary>
    private const int EXPAND_COINS_PER_LEVEL = 500;

    private const int BEAUTY_PACK_SERVICE_MAX_INDEX = 5;

    #region Concierge

    /// <summary>
    /// Concierge data from ConciergeConfig, or the bundled concierge fallback.
    /// </summary>
    public static ConciergeConfigGenerator.Data GetConciergeData()
    {
        float[] values = ConciergeConfig.conciergeValues != null ? ConciergeConfig.conciergeValues.GetConciergedData() : null;
        if (values != null)
        {
            return new ConciergeConfigGenerator.Data(values);
        }

        return FallbackConfigManager.GetConciergeConfigData();
    }

    /// <summary>
    /// Seconds an order of the tier (1 basic, 2 special, 3 finest) takes.
    /// </summary>
    public static int GetServiceOrderCooldown(int tier)
    {
        return Mathf.RoundToInt(GetTierValue(GetConciergeData().cooldown_Class1_Elem0Class2_Elem1Class3_Elem2, tier));
    }

    /// <summary>
    /// Vouchers an order of the tier costs.
    /// </summary>
    public static int GetServiceOrderTicketCost(int tier)
    {
        return Mathf.RoundToInt(GetTierValue(GetConciergeData().tickets_Class1_Elem0Class2_Elem1Class3_Elem2, tier));
    }

    public static int GetTutorialVoucherAmount()
    {
        return Mathf.RoundToInt(GetConciergeData().tutorial_vouchers_amount.Value);
    }

    public static bool IsEnhancementShopMissingResourcesEnabled()
    {
        return GetConciergeData().enhancementShopMissingResourcesEnabled.Value > 0f;
    }

    /// <summary>
    /// The enhancement packs of the shop: amount and discount (a fraction) of each, from
    /// MiscConfig or the database default. The six values are read as amount/discount pairs.
    /// </summary>
    public static List<MyBeautyFactory.ConfirmationPopupInitializer.AmountDiscountData> GetEnhancementsPacks()
    {
        float[] values = GetMiscConfigValues().GetEnhancementsPacksData();
        if (values == null)
        {
            AlgorithmHolderValuesDatabase database = GetDatabase();
            if (database != null && database.DefaultEnhancementsCost != null)
            {
                values = database.DefaultEnhancementsCost.ToArray();
            }
        }

        List<MyBeautyFactory.ConfirmationPopupInitializer.AmountDiscountData> packs = new List<MyBeautyFactory.ConfirmationPopupInitializer.AmountDiscountData>();
        if (values == null)
        {
            return packs;
        }

        for (int i = 0; i + 1 < values.Length; i += 2)
        {
            int amount = Mathf.RoundToInt(values[i]);
            float discount = values[i + 1];
            // A discount written as a percentage (10 for 10 %) is turned into a fraction.
            if (discount > 1f)
            {
                discount /= 100f;
            }

            if (amount > 0)
            {
                packs.Add(new MyBeautyFactory.ConfirmationPopupInitializer.AmountDiscountData(amount, Mathf.Clamp01(discount)));
            }
        }

        return packs;
    }

    #endregion

    #region Client waves

    /// <summary>
    /// Seconds between two waves of the treatment type for the wave number: a tutorial wave's own
    /// delay, else from ClientWavesConfig (loaded from the database default when no config
    /// arrived). Without any, no wave comes.
    /// </summary>
    public static int GetClientWaveInterval(DiagRoomType diagRoomType, int waveNumber)
    {
        TutorialController_MBF tutorial = TutorialController_MBF.Instance;
        int tutorialDelay = tutorial != null && tutorial.Database != null ? tutorial.Database.GetWaveWaveDelay(diagRoomType, waveNumber) : -1;
        if (tutorialDelay >= 0)
        {
            return tutorialDelay;
        }

        ClientWavesConfig.ClientWavesConfigValueData data = GetClientWavesConfig();
        int value;
        if (data != null && data.GetWaveInterval(diagRoomType, waveNumber, out value))
        {
            return Mathf.Max(0, value);
        }

        return LOCKED_INTERVAL;
    }

    /// <summary>
    /// Clients in a wave: the type's default amount plus the increment configured for the wave
    /// number on this level (the wave number is divided by the type's increment divider first).
    /// </summary>
    public static int GetWaveClientAmount(DiagRoomType diagRoomType, int waveNumberPerCurrentLevel)
    {
        ClientWavesConfig.ClientWavesConfigValueData data = GetClientWavesConfig();
        if (data == null)
        {
            return 1;
        }

        int amount = Mathf.Max(0, data.GetDefaultClientAmount(diagRoomType));
        int divider = Mathf.Max(1, data.GetIncrementDiv(diagRoomType));
        int increment;
        if (data.GetWaveClientIncrementValue(diagRoomType, Mathf.Max(0, waveNumberPerCurrentLevel) / divider, out increment))
        {
            amount += increment;
        }

        return Mathf.Max(1, amount);
    }

    /// <summary>
    /// Wave reward data from ClientWaveRewardConfig, or the bundled wave gift fallback.
    /// </summary>
    public static WaveGiftsConfigGenerator.Data GetWaveGiftData()
    {
        float[] values = ClientWaveRewardConfig.giftValues != null ? ClientWaveRewardConfig.giftValues.GetWaveRewardData() : null;
        if (values != null)
        {
            return new WaveGiftsConfigGenerator.Data(values);
        }

        return FallbackConfigManager.GetWaveGiftData();
    }

    public static bool IsWaveRewardUnlocked()
    {
        return GameState.Get().actualLevel >= Mathf.RoundToInt(GetWaveGiftData().unlockLevel.Value) && TutorialConditions_MBF.IsFulfilled(new WaveGiftEnabledTutorialCondition());
    }

    /// <summary>
    /// Clients to serve before the wave reward of the type is ready, by its treatment time.
    /// </summary>
    public static int GetRewardGoal(DiagRoomType diagRoomType)
    {
        int treatmentTime = GetTreatmentTime(diagRoomType);
        List<BaseConfigGenerator.MinMaxTimeValueData> list = GetWaveGiftData().rewardGoalBasedOnTime.list;
        if (list == null || list.Count == 0)
        {
            return 0;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (treatmentTime >= list[i].MinTime && treatmentTime <= list[i].MaxTime)
            {
                return list[i].Value;
            }
        }

        // Outside every range: the nearest end of the table.
        return treatmentTime < list[0].MinTime ? list[0].Value : list[list.Count - 1].Value;
    }

    /// <summary>
    /// Most rewards the wave reward of the type can hold, by its treatment time.
    /// </summary>
    public static int GetCurrentRewardAmount(DiagRoomType diagRoomType)
    {
        int treatmentTime = GetTreatmentTime(diagRoomType);
        List<BaseConfigGenerator.MinMaxTimeValueRangeData> list = GetWaveGiftData().howManyRandomizationBasedOnTime.list;
        if (list == null || list.Count == 0)
        {
            return 0;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (treatmentTime >= list[i].MinTime && treatmentTime <= list[i].MaxTime)
            {
                return list[i].MaxValue;
            }
        }

        return treatmentTime < list[0].MinTime ? list[0].MaxValue : list[list.Count - 1].MaxValue;
    }

    /// <summary>
    /// Seconds one treatment of the type takes: the first value of TreatmentRoomConfig for the
    /// room, or of the database default.
    /// </summary>
    public static int GetTreatmentTime(DiagRoomType diagRoomType)
    {
        foreach (string tag in GetTreatmentTags(diagRoomType))
        {
            int[] times = TreatmentRoomConfig.treatmentRoomValueConfig != null ? TreatmentRoomConfig.treatmentRoomValueConfig.GetConfigForTreatment(tag) : null;
            if (times == null || times.Length == 0)
            {
                AlgorithmHolderValuesDatabase database = GetDatabase();
                times = database != null ? database.GetTreatmentTimes(tag) : null;
            }

            if (times != null && times.Length > 0)
            {
                return times[0];
            }
        }

        return 0;
    }

    #endregion

    #region Relax clients and treatment packs

    /// <summary>
    /// Treatments in a new client's pack, drawn by the chances of BeautyPackConfig for the level
    /// (values 0 to 4 weigh 1 to 5 treatments, value 5 is the most allowed). One treatment when no
    /// config arrived.
    /// </summary>
    public static int GetServicesAmountInPackage(BeautyPackConfig.TreatmentType treatmentType, int level)
    {
        float[] values = GetServiceAmountValues(treatmentType, level);
        if (values == null)
        {
            return 1;
        }

        int max = Mathf.Max(1, Mathf.RoundToInt(values[BEAUTY_PACK_SERVICE_MAX_INDEX]));
        int options = Mathf.Min(max, BEAUTY_PACK_SERVICE_MAX_INDEX);
        float total = 0f;
        for (int i = 0; i < options; i++)
        {
            total += Mathf.Max(0f, values[i]);
        }

        if (total <= 0f)
        {
            return max;
        }

        float roll = GameState.RandomFloat(0f, total);
        for (int i = 0; i < options; i++)
        {
            roll -= Mathf.Max(0f, values[i]);
            if (roll <= 0f)
            {
                return i + 1;
            }
        }

        return options;
    }

    /// <summary>
    /// Most treatments a pack can hold on the level; 1 when no config arrived.
    /// </summary>
    public static int GetMaxServiceAmountInPackage(BeautyPackConfig.TreatmentType treatmentType, int level)
    {
        float[] values = GetServiceAmountValues(treatmentType, level);
        if (values == null)
        {
            return 1;
        }

        return Mathf.Max(1, Mathf.RoundToInt(values[BEAUTY_PACK_SERVICE_MAX_INDEX]));
    }

    /// <summary>
    /// Level at which packs may hold serviceNumber treatments (1-based).
    /// </summary>
    public static int GetLevelForServiceAmount(BeautyPackConfig.TreatmentType treatmentType, int serviceNumber)
    {
        BeautyPackConfig.BeautyPackValueData data = GetBeautyPackValues(treatmentType);
        if (data == null)
        {
            return 1;
        }

        return data.GetLevelForServiceAmount(serviceNumber - 1);
    }

    /// <summary>
    /// Seconds a relax client waits before leaving, for the level, from the database default.
    /// </summary>
    public static float GetRelaxClientAutoDiscardTime(string roomTag, int level)
    {
        AlgorithmHolderValuesDatabase database = GetDatabase();
        if (database == null || database.DefaultAutoDiscardTime == null || database.DefaultAutoDiscardTime.Count == 0)
        {
            return 0f;
        }

        return database.GetAutoDiscardTimeForLevel(level);
    }

    public static float GetRelaxRoomBadgeTimePercentToActivate()
    {
        return RELAX_ROOM_BADGE_TIME_PERCENT_TO_ACTIVATE;
    }

    /// <summary>
    /// Seconds before a bed gets a new client after its client left unserved: the database line
    /// for the level, between its two points.
    /// </summary>
    public static int GetWaitForClientTimeSpawnWhenDiscarded(string roomTag, int level)
    {
        return GetClientSpawnTime(level);
    }

    /// <summary>
    /// Seconds before a bed gets a new client after its client was served; the same line as for a
    /// client that left, the only one the defaults hold.
    /// </summary>
    public static int GetWaitForClientTimeSpawnWhenCompleted(string roomTag, int level)
    {
        return GetClientSpawnTime(level);
    }

    /// <summary>
    /// Gift chances of a relax room for the level, from RelaxHutGiftConfig or the room's fallback.
    /// </summary>
    public static RelaxHutGiftsConfigGenerator.Data GetRelaxHutGiftForTreatment(int level, string roomTag)
    {
        float[] values = RelaxHutGiftConfig.giftValues != null ? RelaxHutGiftConfig.giftValues.GetGroupedGiftsForLevel(level, roomTag) : null;
        if (values != null)
        {
            return new RelaxHutGiftsConfigGenerator.Data(values);
        }

        return FallbackConfigManager.GetRelaxHutGiftForTreatment(level, roomTag);
    }

    #endregion

    #region Mastery

    /// <summary>
    /// Player level needed for the next mastery level past the configured table:
    /// start + step * masteryLevel, rounded.
    /// </summary>
    public static int GetMasterableNextPlayerLevel(float start, float step, int masteryLevel)
    {
        return Mathf.RoundToInt(start + step * masteryLevel);
    }

    /// <summary>
    /// Upgrade items needed for the next mastery level past the configured table:
    /// start + step * masteryLevel, rounded, at least one.
    /// </summary>
    public static int GetMasterableNextUpgradeItemAmount(float start, float step, int masteryLevel)
    {
        return Mathf.Max(1, Mathf.RoundToInt(start + step * masteryLevel));
    }

    /// <summary>
    /// Coin or experience multiplier past the configured table: start + step * index.
    /// </summary>
    public static float GetMasterableMultiplierCoins(float start, float step, int index)
    {
        return start + step * index;
    }

    /// <summary>
    /// Time multiplier past the configured table: start + step * index, never below zero.
    /// </summary>
    public static float GetMasterableMultiplierTime(float start, float step, int index)
    {
        return Mathf.Max(0f, start + step * index);
    }

    #endregion

    #region Ads, offers, misc

    public static int GetUnlockLevelForAd()
    {
        return GetMiscConfigValues().minimumLevelForObstacleAd;
    }

    public static bool IsRewardToolsShowAlongWithRegular()
    {
        return GetMiscConfigValues().isShowingAdAndRegularToolAvailable;
    }

    public static bool IsHudAdBadgeCoinOfferVisible()
    {
        return GetMiscConfigValues().hudAdOfferCoinBadgeVisible;
    }

    public static bool IsHudAdBadgeDiamondOfferVisible()
    {
        return GetMiscConfigValues().hudAdOfferDiamondBadgeVisible;
    }

    public static bool IsShowAdWatchTreatmentRoomBatchRepeatingly()
    {
        return GetMiscConfigValues().showAdWatchTreatmentRoomBatchRepeatingly;
    }

    /// <summary>
    /// Level that unlocks the ad guy's offers; locked without AdGuyOfferConfig.
    /// </summary>
    public static int GetOfferUnlockLevel()
    {
        return AdGuyOfferConfig.AdGuyOfferValues != null ? AdGuyOfferConfig.AdGuyOfferValues.UnlockLevel : LOCKED_LEVEL;
    }

    /// <summary>
    /// Seconds an offer of the ad guy stays; none without AdGuyOfferConfig.
    /// </summary>
    public static int GetOffferTime()
    {
        return AdGuyOfferConfig.AdGuyOfferValues != null ? AdGuyOfferConfig.AdGuyOfferValues.OfferTimeValue : 0;
    }

    /// <summary>
    /// Cooldown after the index-th used offer, from AdGuyOfferConfig or the database list (its
    /// last value past its end).
    /// </summary>
    public static int GetOffferCoolDownWhenPreviousUsed(int index)
    {
        if (AdGuyOfferConfig.AdGuyOfferValues != null)
        {
            return AdGuyOfferConfig.AdGuyOfferValues.GetOffferCoolDownWhenPreviousUsed(Mathf.Max(0, index));
        }

        return GetDefaultAdGuyCooldown(Mathf.Max(0, index));
    }

    /// <summary>
    /// Cooldown after an offer that was not used, from AdGuyOfferConfig; without it the first
    /// default cooldown of the database.
    /// </summary>
    public static int GetOffferCoolDownWhenPreviousNotUsed(int index)
    {
        if (AdGuyOfferConfig.AdGuyOfferValues != null)
        {
            return AdGuyOfferConfig.AdGuyOfferValues.GetOffferCoolDownWhenPreviousNotUsed(index);
        }

        return GetDefaultAdGuyCooldown(0);
    }

    public static int GetSmallTalkUnlockLevel()
    {
        return SmallTalkConfig.smallTalkValueData != null ? SmallTalkConfig.smallTalkValueData.smallTalkUnlockLevel : LOCKED_LEVEL;
    }

    /// <summary>
    /// Coins a land expansion costs: a price per player level.
    /// </summary>
    public static int GetExpandCost(IMapArea areaData)
    {
        return EXPAND_COINS_PER_LEVEL * Mathf.Max(1, GameState.Get().actualLevel);
    }

    #endregion

    #region Helpers

    private static float GetTierValue(BaseConfigGenerator.MultiValueData data, int tier)
    {
        if (data == null || data.Values == null || data.Values.Count == 0)
        {
            return 0f;
        }

        int index = Mathf.Clamp(tier - 1, 0, data.Values.Count - 1);
        return data.Values[index];
    }

    private static ClientWavesConfig.ClientWavesConfigValueData GetClientWavesConfig()
    {
        if (ClientWavesConfig.clientWavesConfigValues == null)
        {
            AlgorithmHolderValuesDatabase database = GetDatabase();
            Dictionary<string, object> fallback = database != null && database.DefaultClientWaveConfig != null ? database.GetDefaultClientWaveConfigFallback() : null;
            if (fallback != null)
            {
                ClientWavesConfig.Initialize(fallback);
            }
        }

        return ClientWavesConfig.clientWavesConfigValues;
    }

    private static BeautyPackConfig.BeautyPackValueData GetBeautyPackValues(BeautyPackConfig.TreatmentType treatmentType)
    {
        BeautyPackConfig.BeautyPackTreatmentValueData values = BeautyPackConfig.beautyPackTreatmentValues;
        BeautyPackConfig.BeautyPackValueData data;
        if (values == null || values.beautyPackValues == null || !values.beautyPackValues.TryGetValue(treatmentType, out data))
        {
            return null;
        }

        return data;
    }

    private static float[] GetServiceAmountValues(BeautyPackConfig.TreatmentType treatmentType, int level)
    {
        BeautyPackConfig.BeautyPackValueData data = GetBeautyPackValues(treatmentType);
        float[] values = data != null ? data.GetServicesAmountForLevel(level) : null;
        if (values == null || values.Length <= BEAUTY_PACK_SERVICE_MAX_INDEX)
        {
            return null;
        }

        return values;
    }

    private static int GetClientSpawnTime(int level)
    {
        AlgorithmHolderValuesDatabase database = GetDatabase();
        if (database == null || database.DefaultClientTimeSpawnWhenDiscard == null || database.DefaultClientTimeSpawnWhenDiscard.Count < 2)
        {
            return 0;
        }

        int x1, x2, y1, y2;
        database.GetDefaultClientTimeSpawnWhenDiscard(level, out x1, out x2, out y1, out y2);
        if (x2 == x1)
        {
            return y1;
        }

        float t = Mathf.Clamp01((float)(level - x1) / (x2 - x1));
        return Mathf.RoundToInt(Mathf.Lerp(y1, y2, t));
    }

    private static int GetDefaultAdGuyCooldown(int index)
    {
        AlgorithmHolderValuesDatabase database = GetDatabase();
        if (database == null || database.DefaultAdGuyOffferCoolDownWhenPreviousUsed == null || database.DefaultAdGuyOffferCoolDownWhenPreviousUsed.Count == 0)
        {
            return 0;
        }

        int value = database.GetDefaultAdGuyOffferCoolDownWhenPreviousUsed(index);
        if (value < 0)
        {
            value = database.DefaultAdGuyOffferCoolDownWhenPreviousUsed[database.DefaultAdGuyOffferCoolDownWhenPreviousUsed.Count - 1];
        }

        return value;
    }

    /// <summary>
    /// Tags under which the treatment configs may list the type: the tag of a built room of the
    /// type, the tag of its drawer entry, then the type's name.
    /// </summary>
    private static List<string> GetTreatmentTags(DiagRoomType diagRoomType)
    {
        List<string> tags = new List<string>();
        DiagnosticRoom room = HospitalDataHolder.Instance.ReturnDiagRoom(diagRoomType);
        if (room != null && room.GetRoomInfo() != null && !string.IsNullOrEmpty(room.GetRoomInfo().Tag))
        {
            tags.Add(room.GetRoomInfo().Tag);
        }

        if (HospitalAreasMapController.Map != null && HospitalAreasMapController.Map.drawerDatabase != null)
        {
            DiagnosticRoomInfo info = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(diagRoomType);
            if (info != null && !string.IsNullOrEmpty(info.Tag) && !tags.Contains(info.Tag))
            {
                tags.Add(info.Tag);
            }
        }

        string typeName = diagRoomType.ToString();
        if (!tags.Contains(typeName))
        {
            tags.Add(typeName);
        }

        return tags;
    }

    private static AlgorithmHolderValuesDatabase GetDatabase()
    {
        ResourcesHolder holder = ResourcesHolder.Get();
        return holder != null ? holder.algorithmHolderDatabase : null;
    }

    private static MiscConfig.MiscConfigValueData GetMiscConfigValues()
    {
        if (MiscConfig.MiscConfigValues != null)
        {
            return MiscConfig.MiscConfigValues;
        }

        return new MiscConfig.MiscConfigValueData(MiscConfig.elixirTankBaseValueFallback, MiscConfig.elixirTankIncrementationFallback,
            MiscConfig.elixirStorageBaseValueFallback, MiscConfig.elixirStorageIncrementationFallback, MiscConfig.minimumLevelForObstacleAdFallback,
            MiscConfig.isShowingAdAndRegularToolAvailableFallback, MiscConfig.hudAdOfferDiamondBadgeVisibleFallback,
            isCarBadgeVisible: MiscConfig.isShowingCarBadgeFallback);
    }

    #endregion
}
