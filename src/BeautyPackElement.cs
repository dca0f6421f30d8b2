/*
 * Builds, prices and saves one treatment inside a client's beauty pack. The constructor gives a
 * new element its room and stage. Then SetData hands it fixed items and rewards, or RandomizeData
 * draws cosmetics, enhancements, time and rewards from the beauty pack config. When the config
 * gives nothing, it falls back to the algorithm holder defaults and then to ones. Drawing reads
 * the player's level from GameState and the medicine lists from ResourcesHolder, and all random
 * numbers come from GameState. SaveToString and Parse mirror each other field by field, and the
 * badge methods mostly flip a flag that is saved with the rest.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Hospital;
using UnityEngine;

/// <summary>
/// One treatment of a client's beauty pack: the treatment room it is done in, how far it got
/// (DiagnoseStage), the cosmetics and enhancements it uses up, how long it takes and the coins
/// and experience it pays, and whether its reward was collected. Saved as
/// "room|stage|id|time|exp|coins|collected|hint|cures|enhancements", an item being
/// "Type(id):amount:onShelf" and the items of a list joined by '~'.
/// </summary>
public class BeautyPackElement
{
    /// <summary>
    /// The three separators nest: '|' splits the element's fields, '~' splits the items of one list
    /// and ':' splits one item's reference, amount and shelf flag, so none of them may appear
    /// inside a saved value.
    /// </summary>
    private const char FIELD_SEPARATOR = '|';
    private const char ITEM_SEPARATOR = '~';
    private const char ITEM_FIELD_SEPARATOR = ':';

    /// <summary>
    /// SetData, RandomizeData and Parse replace both lists as a whole rather than filling them in,
    /// so a reference to the old list taken earlier no longer reflects the element.
    /// </summary>
    public List<BeautyPackElementRequiredCure> requiredCures = new List<BeautyPackElementRequiredCure>();
    public List<BeautyPackElementRequiredCure> requiredEnhancements = new List<BeautyPackElementRequiredCure>();
    public DiagnoseStage diagnoseStage;

    /// <summary>
    /// TreatTime starts at the room's base time; RandomizeData recomputes it and Parse overwrites
    /// it with the saved value.
    /// </summary>
    public BeautyPackElement(DiagRoomType diagRoom, DiagnoseStage diagnoseStage)
    {
        DiagRoom = diagRoom;
        this.diagnoseStage = diagnoseStage;
        TreatTime = AlgorithmHolder.GetTreatmentTime(diagRoom);
    }

    public DiagRoomType DiagRoom { get; private set; }

    public long ID { get; private set; }

    /// <summary>
    /// Seconds the treatment takes without a room's mastery.
    /// </summary>
    public float TreatTime { get; private set; }

    public float ExpReward { get; private set; }

    public float CoinReward { get; private set; }

    public bool IsRewardCollected { get; private set; }

    public bool IsAddedToMedicineHintSystem { get; private set; }

    /// <summary>
    /// The treatment time with a room's mastery time multiplier.
    /// </summary>
    public float GetTotalTreatTime(float masteryMultiplier)
    {
        // A multiplier of zero or below counts as 1: a base of 60 s with 0.8 gives 48 s, and with
        // 0 it stays 60 s.
        return TreatTime * (masteryMultiplier > 0 ? masteryMultiplier : 1f);
    }

    public void SetRewardAsCollected()
    {
        IsRewardCollected = true;
    }

    public void SetRequestID(long id)
    {
        ID = id;
    }

    public void OverrideTretmentTime(int treatmentTime)
    {
        // Negative times are stored as 0; a later RandomizeData call replaces this time with the
        // room's base time again.
        TreatTime = Mathf.Max(0, treatmentTime);
    }

    /// <summary>
    /// A treatment given in full (a scripted client or a wave of the tutorial database); the
    /// rewards are the given ones.
    /// </summary>
    public void SetData(BeautyPackConfig.TreatmentType treatmentType, List<BeautyPackElementRequiredCure> cures, int expReward, int coinReward, List<BeautyPackElementRequiredCure> enhancements)
    {
        // Null lists become empty ones, negative rewards become 0 and the reward counts as not
        // collected again; the given lists are kept by reference, not copied.
        requiredCures = cures ?? new List<BeautyPackElementRequiredCure>();
        requiredEnhancements = enhancements ?? new List<BeautyPackElementRequiredCure>();
        ExpReward = Mathf.Max(0, expReward);
        CoinReward = Mathf.Max(0, coinReward);
        IsRewardCollected = false;
    }

    /// <summary>
    /// Draws the treatment for a new client: the cosmetics of its room unlocked at the player's
    /// level (how many kinds and how many of each from the beauty pack config, else from the
    /// bundled defaults), for a premium client the enhancements its hut asks for the element's
    /// place in the pack (1-based), the treatment time (stretched by the time bound factor for
    /// premium clients), and rewards worth the items used.
    /// </summary>
    public void RandomizeData(BeautyPackConfig.TreatmentType treatmentType, HospitalCharacterInfo characterInfo, string roomTag, int elementNumber)
    {
        // The level is read once, so every table lookup below uses the same level.
        int level = GameState.Get().actualLevel;
        BeautyPackConfig.BeautyPackValueData config = GetConfig(treatmentType);
        AlgorithmHolderValuesDatabase database = ResourcesHolder.Get() != null ? ResourcesHolder.Get().algorithmHolderDatabase : null;

        requiredCures = DrawCures(treatmentType, config, database, level);
        // Only the Relax type draws enhancements; every other type gets an empty list.
        requiredEnhancements = treatmentType == BeautyPackConfig.TreatmentType.Relax
            ? DrawEnhancements(config, database, roomTag, elementNumber, level)
            : new List<BeautyPackElementRequiredCure>();

        // Recomputed from the room on every call, which discards any earlier OverrideTretmentTime;
        // for Relax it is then stretched and rounded, so 100 s with a factor of 1.34 becomes 134
        // s.
        TreatTime = AlgorithmHolder.GetTreatmentTime(DiagRoom);
        if (treatmentType == BeautyPackConfig.TreatmentType.Relax)
        {
            TreatTime = Mathf.Round(TreatTime * GetTimeBoundFactor(config, database, level));
        }

        // Rewards start as the plain worth of every item: 2 pieces at EXP 5 plus 1 piece at EXP 3
        // give 13 experience, and coins add up coinPrice times amount the same way.
        float exp = 0f;
        float coins = 0f;
        foreach (BeautyPackElementRequiredCure cure in requiredCures)
        {
            exp += cure.Med.EXP * cure.Amount;
            coins += cure.Med.coinPrice * cure.Amount;
        }
        foreach (BeautyPackElementRequiredCure cure in requiredEnhancements)
        {
            exp += cure.Med.EXP * cure.Amount;
            coins += cure.Med.coinPrice * cure.Amount;
        }
        // With a config, experience is scaled by a random multiplier but never falls below
        // ServiceMinXPValue, and coins are scaled by a separate multiplier with no floor; without
        // a config the plain sums stand.
        if (config != null)
        {
            exp = Mathf.Max(config.ServiceMinXPValue, exp * GameState.RandomFloat(config.ServiceFunXPrangeMultiplierMin, config.ServiceFunXPrangeMultiplierMax));
            coins = coins * GameState.RandomFloat(config.RandomRewardMultiplierMinValue, config.RandomRewardMultiplierMaxValue);
        }
        // Both rewards are rounded to whole numbers before they are stored.
        ExpReward = Mathf.Round(exp);
        CoinReward = Mathf.Round(coins);
        IsRewardCollected = false;
    }

    #region Medicine badge hints

    /// <summary>
    /// Puts the treatment's items among those the production badges hint at
    /// (MedicineBadgeHintsController counts the treatments in the hint system).
    /// </summary>
    public void SetMedicineBadgeHintData()
    {
        // Besides the flag, both this method and the next ask every badge to refresh.
        IsAddedToMedicineHintSystem = true;
        BadgeNotificationCenter.onBadgeRefreshDemand();
    }

    public void RemoveMedicineBadgeHintData()
    {
        IsAddedToMedicineHintSystem = false;
        BadgeNotificationCenter.onBadgeRefreshDemand();
    }

    /// <summary>
    /// Sets the flag only, with no badge refresh, unlike the two methods above.
    /// </summary>
    public void SetMedicineHintSystem(bool isAdded)
    {
        IsAddedToMedicineHintSystem = isAdded;
    }

    #endregion

    #region Save

    /// <summary>
    /// Writes the fields in the exact order in which Parse reads them by index, so a new field has
    /// to be appended at the end of both.
    /// </summary>
    public string SaveToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(Checkers.CheckedEnumValue(DiagRoom));
        builder.Append(FIELD_SEPARATOR);
        builder.Append(Checkers.CheckedEnumValue(diagnoseStage));
        builder.Append(FIELD_SEPARATOR);
        // Invariant culture keeps '.' as the decimal mark whatever the device locale, which
        // matches Parse.
        builder.Append(ID.ToString(CultureInfo.InvariantCulture));
        builder.Append(FIELD_SEPARATOR);
        // Times and rewards keep at most two decimals: 7.25 is written as 7.25, 30 as 30 and 1.256
        // as 1.26.
        builder.Append(Checkers.CheckedAmount(TreatTime, 0, float.MaxValue, "BeautyPackElement TreatTime").ToString("0.##", CultureInfo.InvariantCulture));
        builder.Append(FIELD_SEPARATOR);
        builder.Append(Checkers.CheckedAmount(ExpReward, 0, float.MaxValue, "BeautyPackElement ExpReward").ToString("0.##", CultureInfo.InvariantCulture));
        builder.Append(FIELD_SEPARATOR);
        builder.Append(Checkers.CheckedAmount(CoinReward, 0, float.MaxValue, "BeautyPackElement CoinReward").ToString("0.##", CultureInfo.InvariantCulture));
        builder.Append(FIELD_SEPARATOR);
        // A bool appends as True or False, which bool.Parse reads back.
        builder.Append(IsRewardCollected);
        builder.Append(FIELD_SEPARATOR);
        builder.Append(IsAddedToMedicineHintSystem);
        builder.Append(FIELD_SEPARATOR);
        builder.Append(SaveCures(requiredCures));
        builder.Append(FIELD_SEPARATOR);
        builder.Append(SaveCures(requiredEnhancements));
        return builder.ToString();
    }

    /// <summary>
    /// Reads the SaveToString form; an item no longer in the medicine database is dropped.
    /// </summary>
    public static BeautyPackElement Parse(string str)
    {
        // Fields 0 to 7 must be present; a string with only eight fields loads with empty cure and
        // enhancement lists.
        string[] fields = str.Split(FIELD_SEPARATOR);
        DiagRoomType diagRoom = (DiagRoomType)Enum.Parse(typeof(DiagRoomType), fields[0]);
        DiagnoseStage stage = (DiagnoseStage)Enum.Parse(typeof(DiagnoseStage), fields[1]);
        // The constructor fills TreatTime from the room, and the saved value then replaces it.
        BeautyPackElement element = new BeautyPackElement(diagRoom, stage);
        element.ID = long.Parse(fields[2], CultureInfo.InvariantCulture);
        element.TreatTime = float.Parse(fields[3], CultureInfo.InvariantCulture);
        element.ExpReward = float.Parse(fields[4], CultureInfo.InvariantCulture);
        element.CoinReward = float.Parse(fields[5], CultureInfo.InvariantCulture);
        element.IsRewardCollected = bool.Parse(fields[6]);
        element.IsAddedToMedicineHintSystem = bool.Parse(fields[7]);
        element.requiredCures = ParseCures(fields.Length > 8 ? fields[8] : string.Empty);
        element.requiredEnhancements = ParseCures(fields.Length > 9 ? fields[9] : string.Empty);
        return element;
    }

    private static string SaveCures(List<BeautyPackElementRequiredCure> cures)
    {
        StringBuilder builder = new StringBuilder();
        foreach (BeautyPackElementRequiredCure cure in cures)
        {
            // Null entries and entries without a medicine are skipped, so they are gone after the
            // next load.
            if (cure == null || cure.Med == null)
            {
                continue;
            }
            // The separator goes only between written items, so two items come out as
            // "ref:2:False~ref:1:True".
            if (builder.Length > 0)
            {
                builder.Append(ITEM_SEPARATOR);
            }
            builder.Append(Checkers.CheckedMedicine(cure.Med.GetMedicineRef(), "BeautyPackElement cure"));
            builder.Append(ITEM_FIELD_SEPARATOR);
            builder.Append(Checkers.CheckedAmount(cure.Amount, 0, int.MaxValue, "BeautyPackElement cure amount").ToString(CultureInfo.InvariantCulture));
            builder.Append(ITEM_FIELD_SEPARATOR);
            builder.Append(cure.IsEnhancementAddToShelf);
        }
        return builder.ToString();
    }

    private static List<BeautyPackElementRequiredCure> ParseCures(string str)
    {
        List<BeautyPackElementRequiredCure> cures = new List<BeautyPackElementRequiredCure>();
        // A null or empty list field yields an empty list.
        if (string.IsNullOrEmpty(str))
        {
            return cures;
        }
        foreach (string entry in str.Split(ITEM_SEPARATOR))
        {
            string[] parts = entry.Split(ITEM_FIELD_SEPARATOR);
            // An entry whose reference does not parse, or that has no entry in the medicine
            // database, is dropped and the rest still load.
            MedicineRef medicine = MedicineRef.ParseWithCheck(parts[0]);
            if (medicine == null)
            {
                continue;
            }
            MedicineDatabaseEntry med = ResourcesHolder.Get().GetMedicineInfos(medicine);
            if (med == null)
            {
                continue;
            }
            // A missing amount reads as 1 and a missing shelf flag as false; the && keeps
            // bool.Parse from running when there is no third part.
            BeautyPackElementRequiredCure cure = new BeautyPackElementRequiredCure(med, parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 1);
            cure.IsEnhancementAddToShelf = parts.Length > 2 && bool.Parse(parts[2]);
            cures.Add(cure);
        }
        return cures;
    }

    #endregion

    #region Drawing

    private static BeautyPackConfig.BeautyPackValueData GetConfig(BeautyPackConfig.TreatmentType treatmentType)
    {
        BeautyPackConfig.BeautyPackTreatmentValueData values = BeautyPackConfig.beautyPackTreatmentValues;
        BeautyPackConfig.BeautyPackValueData data;
        // Returns null when the tables are not loaded or hold no entry for the type; the callers
        // then fall back to the algorithm holder defaults.
        if (values == null || values.beautyPackValues == null || !values.beautyPackValues.TryGetValue(treatmentType, out data))
        {
            return null;
        }
        return data;
    }

    /// <summary>
    /// The room's own cosmetics unlocked at the level: how many kinds from the item amount table,
    /// how many of each from the dedicated capacity table (one when neither says).
    /// </summary>
    private List<BeautyPackElementRequiredCure> DrawCures(BeautyPackConfig.TreatmentType treatmentType, BeautyPackConfig.BeautyPackValueData config, AlgorithmHolderValuesDatabase database, int level)
    {
        // The candidates are the room's own items that are not Enhanced and are unlocked at the
        // level.
        List<MedicineDatabaseEntry> candidates = GetUnlockedMedicines(level, med => med.diagRooms != null && med.diagRooms.Contains(DiagRoom) && med.GetMedicineRef().type != MedicineType.Enhanced);
        List<BeautyPackElementRequiredCure> cures = new List<BeautyPackElementRequiredCure>();
        if (candidates.Count == 0)
        {
            return cures;
        }

        // The wave flag only chooses between the default tables; with a config, the treatment type
        // has already chosen the config.
        bool wave = treatmentType == BeautyPackConfig.TreatmentType.Wave;
        int kinds = 1;
        if (config != null)
        {
            // An empty config row falls back to one kind.
            kinds = RandomInRange(config.GetItemsAmountForLevel(level), 1);
        }
        else if (database != null && (wave ? database.DefaultServiceItemAmountInPackageWavClients : database.DefaultServiceItemAmountInPackage) is List<AlgorithmHolderValuesDatabase.LevelParams> amounts && amounts.Count > 0)
        {
            kinds = wave ? database.GetItemsAmountInPackageForLevelAndWaveClient(level) : database.GetItemsAmountInPackageForLevel(level);
        }
        // At least one kind and no more than there are candidates: a table asking for 3 kinds with
        // 2 candidates gives 2.
        kinds = Mathf.Clamp(kinds, 1, candidates.Count);

        for (int i = 0; i < kinds; i++)
        {
            // Each pick is removed from the candidates, so one cosmetic never appears twice in an
            // element.
            int index = GameState.RandomNumber(0, candidates.Count);
            MedicineDatabaseEntry med = candidates[index];
            candidates.RemoveAt(index);

            int amount = 1;
            if (config != null)
            {
                amount = RandomInRange(config.GetDedicatedItemCapacityValues(DiagRoom, level), 1);
            }
            else if (database != null && (wave ? database.DefaultServiceDedicatedItemCapInPackageForWaveClients : database.DefaultServiceDedicatedItemCapInPackage) is List<AlgorithmHolderValuesDatabase.LevelParams> caps && caps.Count > 0)
            {
                amount = wave ? database.GetMaxDedicatedItemCapacityWaveClients(level) : database.GetMaxDedicatedItemCapacityPremiumClients(level);
            }
            // Every cure gets at least one piece, even when a table gives 0.
            cures.Add(new BeautyPackElementRequiredCure(med, Mathf.Max(1, amount)));
        }
        return cures;
    }

    /// <summary>
    /// The enhancements the hut asks for this place of the pack: per tier of enhancement three
    /// values, the chance and the least and most pieces.
    /// </summary>
    private static List<BeautyPackElementRequiredCure> DrawEnhancements(BeautyPackConfig.BeautyPackValueData config, AlgorithmHolderValuesDatabase database, string roomTag, int elementNumber, int level)
    {
        List<BeautyPackElementRequiredCure> enhancements = new List<BeautyPackElementRequiredCure>();
        // Without a room tag, no enhancements are drawn.
        if (string.IsNullOrEmpty(roomTag))
        {
            return enhancements;
        }

        // The config is asked first; the defaults are searched only when the config gives no
        // values.
        float[] values = config != null ? config.GetRequiredEnhancementsValues(roomTag, elementNumber, level) : null;
        if (values == null && database != null && database.DefaultServiceRequiredEnhancements != null)
        {
            foreach (AlgorithmHolderValuesDatabase.EnhancementsServiceParams service in database.DefaultServiceRequiredEnhancements)
            {
                // elementNumber is 1-based here, so element 1 reads packsValues[0], and element 0
                // or a number past the list finds nothing.
                if (service != null && service.tag == roomTag && service.packsValues != null && elementNumber - 1 >= 0 && elementNumber - 1 < service.packsValues.Count)
                {
                    values = database.GetRequiredEnhancementsValues(roomTag, elementNumber - 1);
                    break;
                }
            }
        }
        if (values == null)
        {
            return enhancements;
        }

        // Values come in triples per tier: tier 1 reads indexes 0 to 2 and tier 2 reads 3 to 5; a
        // length of 7 covers tiers 1 and 2 and ignores the last value.
        for (int tier = 1; tier * 3 <= values.Length; tier++)
        {
            float chance = values[tier * 3 - 3];
            // A chance above 1 counts as a percentage, so 25 becomes 0.25 while 0.25 stays 0.25; a
            // chance of zero or below skips the tier.
            float probability = chance > 1f ? chance / 100f : chance;
            if (probability <= 0f || GameState.RandomFloat(0f, 1f) > probability)
            {
                continue;
            }
            int currentTier = tier;
            // Each tier that passes draws one enhancement of that tier unlocked at the level; a
            // tier with no such item is skipped.
            List<MedicineDatabaseEntry> candidates = GetUnlockedMedicines(level, med => med.GetMedicineRef().type == MedicineType.Enhanced && med.tier == currentTier);
            if (candidates.Count == 0)
            {
                continue;
            }
            // The minimum is at least 1 and the maximum at least the minimum, so a row {50, 0, 3}
            // gives a chance of 0.5 and a draw of RandomNumber(1, 4).
            int min = Mathf.Max(1, Mathf.RoundToInt(values[tier * 3 - 2]));
            int max = Mathf.Max(min, Mathf.RoundToInt(values[tier * 3 - 1]));
            MedicineDatabaseEntry enhancement = candidates[GameState.RandomNumber(0, candidates.Count)];
            enhancements.Add(new BeautyPackElementRequiredCure(enhancement, GameState.RandomNumber(min, max + 1)));
        }
        return enhancements;
    }

    /// <summary>
    /// The time bound factor of the level, drawn between the least and the most; 1 when no
    /// config or default gives one.
    /// </summary>
    private static float GetTimeBoundFactor(BeautyPackConfig.BeautyPackValueData config, AlgorithmHolderValuesDatabase database, int level)
    {
        // Both bounds default to 1, so when neither source gives values the factor is 1.
        float min = 1f;
        float max = 1f;
        float[] configMin = config != null ? config.GetTimeBoundFactorMinForLevel(level) : null;
        float[] configMax = config != null ? config.GetTimeBoundFactorMaxForLevel(level) : null;
        // The config is used only when both its min and max rows are non-empty, and then only
        // their first values.
        if (configMin != null && configMin.Length > 0 && configMax != null && configMax.Length > 0)
        {
            min = configMin[0];
            max = configMax[0];
        }
        else if (database != null && database.DefaultServiceTimeBoundFactorMin != null && database.DefaultServiceTimeBoundFactorMin.Count > 0
                 && database.DefaultServiceTimeBoundFactorMax != null && database.DefaultServiceTimeBoundFactorMax.Count > 0)
        {
            min = database.GetDefaultServiceTimeBoundFactorMin(level);
            max = database.GetDefaultServiceTimeBoundFactorMax(level);
        }
        // A least value of zero or below yields exactly 1; a most value below the least is raised
        // to the least before drawing.
        if (min <= 0f)
        {
            return 1f;
        }
        return GameState.RandomFloat(min, Mathf.Max(min, max));
    }

    /// <summary>
    /// A whole number between the first two values of a table row, both included.
    /// </summary>
    private static int RandomInRange(float[] values, int fallback)
    {
        if (values == null || values.Length == 0)
        {
            return fallback;
        }
        // Both values are rounded, and a reversed row uses the first value as the upper bound: {2,
        // 4.6} becomes RandomNumber(2, 6) and {5, 3} becomes RandomNumber(5, 6).
        int min = Mathf.RoundToInt(values[0]);
        int max = values.Length > 1 ? Mathf.RoundToInt(values[1]) : min;
        return GameState.RandomNumber(min, Mathf.Max(min, max) + 1);
    }

    private static List<MedicineDatabaseEntry> GetUnlockedMedicines(int level, Predicate<MedicineDatabaseEntry> match)
    {
        List<MedicineDatabaseEntry> result = new List<MedicineDatabaseEntry>();
        ResourcesHolder holder = ResourcesHolder.Get();
        if (holder == null || holder.medicines == null || holder.medicines.cures == null)
        {
            return result;
        }
        foreach (CureTypeInfo cureType in holder.medicines.cures)
        {
            if (cureType == null || cureType.medicines == null)
            {
                continue;
            }
            foreach (MedicineDatabaseEntry med in cureType.medicines)
            {
                // An entry must be initialized and have a minimum level from 0 up to the player's
                // level; an entry with a negative minimum level is never offered.
                if (med != null && med.IsInitialized() && med.minimumLevel >= 0 && med.minimumLevel <= level && match(med))
                {
                    result.Add(med);
                }
            }
        }
        return result;
    }

    #endregion
}
