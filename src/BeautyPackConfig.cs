/*
 * Turns a flat dictionary of configuration parameters into beauty pack tuning for each treatment
 * type, and serves level-based lookups from it. Initialize passes the dictionary to
 * BeautyPackTreatmentValueData.Parse. That method calls BeautyPackValueData.Parse twice, once with
 * the Relax key prefix and once with the Wave prefix, and stores both results in the static
 * beautyPackTreatmentValues field. Each BeautyPackValueData keeps scalar tuning values as
 * properties plus tables of rows, and its getters pick the row that applies to a given level. The
 * Wave parse skips several sections, so for Wave the service amount, time bound and enhancement
 * lookups return null or a default. Callers must run Initialize first, because
 * beautyPackTreatmentValues stays null until a parse completes without throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public static class BeautyPackConfig
    {
        /// <summary>
        /// Parameter keys. Most are read with the treatment prefix in front, but the time divisor,
        /// the service amount table and the required enhancements are read from keys without it.
        /// </summary>
        private const string FUN_PARAMETER_MIN = "serviceFunXPrangeMultiplierMin";
        private const string FUN_PARAMETER_MAX = "serviceFunXPrangeMultiplierMax";
        private const string DEDICATED_PARAMETER = "serviceItemDedicatedRatio";
        private const string PRODUCTION_TIME = "serviceItemProductionTime";
        private const string DIV_PARAMETER = "serviceTimeDivValue";
        private const string XP_RATIO_PARAMETER = "serviceTimeXPRatio";
        private const string XP_POW_PARAMETER = "serviceXPpow";
        private const string XP_MIN_VALUE_PARAMETER = "serviceMinXPValue";
        private const string SERVICE_AMOUNT_PARAMETER = "serviceAmountInPackage";
        private const string ITEM_AMOUNT_PARAMETER = "serviceItemAmountInPackage";
        private const string ITEM_CONST_PARAMETER = "serviceItemConstParameter";
        private const string UNIVERSAL_ITEM_CHANCE = "serviceUniversalItemChance";
        private const string UNIVERSAL_ITEM_CAPACITY = "serviceUniversalItemCapacity";
        private const string DEDICATED_ITEM_CAPACITY = "serviceDedicatedItemCapacity";
        private const string RANDOM_COIN_REWARD_MUTIPLIER_MIN = "serviceRandomCoinRewardMultiplierMin";
        private const string RANDOM_COIN_REWARD_MUTIPLIER_MAX = "serviceRandomCoinRewardMultiplierMax";
        /// <summary>
        /// Stems for capacity overrides per room type: Parse matches keys made of the prefix, this
        /// stem and a Hospital.DiagRoomType name.
        /// </summary>
        private const string UNIVERSAL_ITEM_CAPACITY_FOR_TREATMENT = "serviceUniversalItemCapacityFor";
        private const string DEDICATED_ITEM_CAPACITY_FOR_TREATMENT = "serviceDedicatedItemCapacityFor";
        private const string TIME_BOUND_FACTOR_MIN = "serviceTimeBoundFactorMin";
        private const string TIME_BOUND_FACTOR_MAX = "serviceTimeBoundFactorMax";
        private const string SERVICE_REQUIRED_ENHANCEMENTS = "serviceRequiredEnhancements";

        /// <summary>
        /// Field counts handed to the DeltaConfig list parsers, one for each kind of row.
        /// </summary>
        private const int SERVICE_PARAMETER_FIELD_AMOUNT = 6;
        private const int TIME_PARAMETER_FIELD_AMOUNT = 2;
        private const int ITEM_PARAMETER_FIELD_AMOUNT = 3;
        private const int ITEM_CONST_PARAMETER_FIELD_AMOUNT = 5;
        private const int ITEM_CAP_PARAMETER_FIELD_AMOUNT = 3;
        private const int ENHANCEMENT_FIELD_AMOUNT = 9;
        private const int UNIVERSAL_ITEM_CHANCE_FIELD_AMOUNT = 1;

        /// <summary>
        /// Prefixes placed in front of parameter keys. Parse compares its prefix with
        /// WAVE_TREATMENT_PREFIX to decide which sections to skip.
        /// </summary>
        private const string RELAX_TREATMENT_PREFIX = "";
        private const string WAVE_TREATMENT_PREFIX = "w_";

        public enum TreatmentType { Relax, Wave }

        /// <summary>
        /// Parsed tuning for one treatment type. Scalars are exposed as read-only properties, and
        /// level tables are stored as rows that each carry a Level and a Parameters array; the
        /// lookup methods below choose among those rows.
        /// </summary>
        public class BeautyPackValueData
        {
            private DeltaConfig.ParamsValueData itemConstValuesData = null;
            /// <summary>
            /// Capacity tables per room type. The capacity getters use a room's own list when it is
            /// present here and fall back to the generic lists otherwise.
            /// </summary>
            private Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> itemDedicatedCapValuesForTreatmentData = null;
            private Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> itemUniversalCapValuesForTreatmentData = null;
            private List<DeltaConfig.LevelParamsValueData> universalItemsChanceValuesData = new List<DeltaConfig.LevelParamsValueData>();
            private List<DeltaConfig.LevelParamsValueData> itemAmountValuesData = new List<DeltaConfig.LevelParamsValueData>();
            private List<DeltaConfig.LevelParamsValueData> timeBoundFactorMinValuesData = new List<DeltaConfig.LevelParamsValueData>();
            private List<DeltaConfig.LevelParamsValueData> timeBoundFactorMaxValuesData = new List<DeltaConfig.LevelParamsValueData>();
            private List<DeltaConfig.LevelParamsValueData> itemDedicatedCapValuesData = new List<DeltaConfig.LevelParamsValueData>();
            private List<DeltaConfig.LevelParamsValueData> itemUniversalCapValuesData = new List<DeltaConfig.LevelParamsValueData>();
            private List<DeltaConfig.ParamsValueData> productionTimeValuesData = new List<DeltaConfig.ParamsValueData>();
            private List<DeltaConfig.LevelParamsValueData> serviceAmountValuesData = new List<DeltaConfig.LevelParamsValueData>();
            /// <summary>
            /// Keyed by "roomTag_packNr", the same format Parse builds and
            /// GetRequiredEnhancementsValues looks up.
            /// </summary>
            private Dictionary<String, List<DeltaConfig.LevelParamsValueData>> enhancmentRequirementsValuesData = new Dictionary<string, List<DeltaConfig.LevelParamsValueData>>();

            /// <summary>
            /// Stores the parsed values as given; lists and dictionaries are kept by reference. The
            /// optional tables may be null, and the getters that check for null then return null.
            /// </summary>
            public BeautyPackValueData(
                List<DeltaConfig.ParamsValueData> productionTimeValuesData,
                List<DeltaConfig.LevelParamsValueData> serviceAmountValuesData,
                List<DeltaConfig.LevelParamsValueData> itemAmountValuesData,
                List<DeltaConfig.LevelParamsValueData> itemUniversalCapValuesData,
                List<DeltaConfig.LevelParamsValueData> itemDedicatedCapValuesData,
                DeltaConfig.ParamsValueData itemConstValuesData,
                int minXPValue,
                float serviceFunXPrangeMultiplierMin,
                float serviceFunXPrangeMultiplierMax,
                float serviceItemDedicatedRatio,
                int serviceTimeDivValue,
                float serviceTimeXPRatio,
                float serviceRandomCoinRewardMin,
                float serviceRandomCoinRewardMax,
                float serviceXPPow,
                Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> itemUniversalCapValuesForTreatmentData,
                Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> itemDedicatedCapValuesForTreatmentData,
                List<DeltaConfig.LevelParamsValueData> timeBoundFactorMinValuesData,
                List<DeltaConfig.LevelParamsValueData> timeBoundFactorMaxValuesData,
                Dictionary<String, List<DeltaConfig.LevelParamsValueData>> enhancmentRequirementsValuesData,
                List<DeltaConfig.LevelParamsValueData> universalItemsChanceValuesData)
            {
                ServiceFunXPrangeMultiplierMin = serviceFunXPrangeMultiplierMin;
                ServiceFunXPrangeMultiplierMax = serviceFunXPrangeMultiplierMax;
                ServiceItemDedicatedRatio = serviceItemDedicatedRatio;
                ServiceTimeDivValue = serviceTimeDivValue;
                ServiceTimeXPRatio = serviceTimeXPRatio;
                this.itemConstValuesData = itemConstValuesData;
                this.serviceAmountValuesData = serviceAmountValuesData;
                this.productionTimeValuesData = productionTimeValuesData;
                this.itemAmountValuesData = itemAmountValuesData;
                this.itemUniversalCapValuesData = itemUniversalCapValuesData;
                this.itemDedicatedCapValuesData = itemDedicatedCapValuesData;
                this.ServiceMinXPValue = minXPValue;
                this.RandomRewardMultiplierMinValue = serviceRandomCoinRewardMin;
                this.RandomRewardMultiplierMaxValue = serviceRandomCoinRewardMax;
                this.ServiceXPPow = serviceXPPow;
                this.itemUniversalCapValuesForTreatmentData = itemUniversalCapValuesForTreatmentData;
                this.itemDedicatedCapValuesForTreatmentData = itemDedicatedCapValuesForTreatmentData;
                this.timeBoundFactorMinValuesData = timeBoundFactorMinValuesData;
                this.timeBoundFactorMaxValuesData = timeBoundFactorMaxValuesData;
                this.enhancmentRequirementsValuesData = enhancmentRequirementsValuesData;
                this.universalItemsChanceValuesData = universalItemsChanceValuesData;
            }

            public float ServiceFunXPrangeMultiplierMax { get; private set; }
            public float ServiceFunXPrangeMultiplierMin { get; private set; }
            public float ServiceItemDedicatedRatio { get; private set; }
            public float ServiceXPPow { get; private set; }
            /// <summary>
            /// Stays 0 for Wave, because Parse reads the unprefixed divisor only for other
            /// treatments.
            /// </summary>
            public int ServiceTimeDivValue { get; private set; }

            public float RandomRewardMultiplierMinValue { get; private set; }
            public float RandomRewardMultiplierMaxValue { get; private set; }

            public float ServiceTimeXPRatio { get; private set; }

            public int ServiceMinXPValue { get; private set; }

            /// <summary>
            /// Row selection shared by most getters: the last row whose Level is strictly below
            /// level wins, and index 0 is the default. With rows at Levels 0, 5 and 10, level 5
            /// picks row 0, level 6 picks row 1 and level 11 picks row 2. Returns null when the
            /// table is absent, as for Wave; an empty list makes the indexer throw.
            /// </summary>
            public float[] GetTimeBoundFactorMinForLevel(int level)
            {
                if (timeBoundFactorMinValuesData != null)
                {
                    int selectedLevel = 0;
                    for (int i = 0; i < timeBoundFactorMinValuesData.Count; i++)
                    {
                        // The comparison is strict, so a row with Level 5 first applies at level
                        // 6. Rows are scanned in list order, so the winner is the highest
                        // qualifying Level only when the list is sorted by Level.
                        if (level > timeBoundFactorMinValuesData[i].Level)
                        {
                            selectedLevel = i;
                        }
                    }
                    return timeBoundFactorMinValuesData[selectedLevel].Parameters;
                }
                return null;
            }

            /// <summary>
            /// Same selection as the minimum factor getter, applied to the maximum table.
            /// </summary>
            public float[] GetTimeBoundFactorMaxForLevel(int level)
            {
                if (timeBoundFactorMaxValuesData != null)
                {
                    int selectedLevel = 0;
                    for (int i = 0; i < timeBoundFactorMaxValuesData.Count; i++)
                    {
                        if (level > timeBoundFactorMaxValuesData[i].Level)
                        {
                            selectedLevel = i;
                        }
                    }
                    return timeBoundFactorMaxValuesData[selectedLevel].Parameters;
                }
                return null;
            }

            /// <summary>
            /// Returns null for Wave, which has no service amount table; otherwise returns the row
            /// chosen by the strict Level rule.
            /// </summary>
            public float[] GetServicesAmountForLevel(int level)
            {
                if (serviceAmountValuesData != null)
                {
                    int selectedLevel = 0;
                    for (int i = 0; i < serviceAmountValuesData.Count; i++)
                    {
                        if (level > serviceAmountValuesData[i].Level)
                        {
                            selectedLevel = i;
                        }
                    }
                    return serviceAmountValuesData[selectedLevel].Parameters;
                }
                return null;
            }

            /// <summary>
            /// Returns null when the optional chance key was missing from the parameters or its
            /// table failed to parse.
            /// </summary>
            public float[] GetUniversalItemChance(int level)
            {
                if (universalItemsChanceValuesData != null)
                {
                    int selectedLevel = 0;
                    for (int i = 0; i < universalItemsChanceValuesData.Count; i++)
                    {
                        if (level > universalItemsChanceValuesData[i].Level)
                        {
                            selectedLevel = i;
                        }
                    }
                    return universalItemsChanceValuesData[selectedLevel].Parameters;
                }
                return null;
            }

            /// <summary>
            /// Reverse lookup: finds the first row whose sixth parameter minus one equals serviceID
            /// and returns that row's Level plus one. For a row with Level 4 and sixth parameter 3,
            /// serviceID 2 gives 5. Returns 1 when no row matches or the table is absent.
            /// </summary>
            public int GetLevelForServiceAmount(int serviceID)
            {
                if (serviceAmountValuesData != null)
                {
                    for (int i = 0; i < serviceAmountValuesData.Count; i++)
                    {
                        // The int serviceID is compared with a float, so only a whole-number
                        // stored value can match.
                        if (serviceID == serviceAmountValuesData[i].Parameters[5] - 1)
                        {
                            return serviceAmountValuesData[i].Level + 1;    
                        }
                    }
                }
                return 1;
            }

            /// <summary>
            /// Returns 1 plus the sum of the first itemAmount parameters, capped at the array
            /// length. With parameters 0.1, 0.2, 0.3, 0.4 and 0.5 and itemAmount 2, the result is
            /// 1.3; an itemAmount of 0 or less gives 1.0. Parse never builds an instance with this
            /// table null.
            /// </summary>
            public float GetItemConst(int itemAmount)
            {
                float returnValue = 1.0f;
                if (itemConstValuesData.Parameters.Length > 0)
                {
                    for (int i = 0; i < itemConstValuesData.Parameters.Length; i++)
                    {
                        if (i < itemAmount)
                        {
                            returnValue += itemConstValuesData.Parameters[i];
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                return returnValue;
            }

            /// <summary>
            /// Finds two neighbouring rows around level and returns both, truncated to int. Each
            /// row holds an x threshold in Parameters[0] and a y value in Parameters[1]. With x
            /// values 1, 10 and 20, level 15 gives x1 = 10 and x2 = 20, and level 25 is clamped to
            /// the same last pair. At least two rows are needed, or the clamp produces index -1.
            /// </summary>
            public void GetProductionTimeValuesForLevel(int level, out int x1, out int x2, out int y1, out int y2)
            {
                // i1 starts at 1, so a level below every threshold keeps rows 1 and 2 rather than
                // rows 0 and 1.
                int i1 = 1;
                int i2 = 1;
                for (int i = 0; i < productionTimeValuesData.Count; i++)
                {
                    // Unlike the Level getters this uses >=, so a level equal to a threshold
                    // selects that row.
                    if (level >= productionTimeValuesData[i].Parameters[0])
                    {
                        i1 = i;
                    }
                }
                i2 = i1 + 1;
                // Past the last row there is no upper neighbour, so both indices move back to the
                // final pair.
                if (i2 >= productionTimeValuesData.Count)
                {
                    i2 = productionTimeValuesData.Count - 1;
                    i1 = i2 - 1;
                }
                x1 = (int)productionTimeValuesData[i1].Parameters[0];
                x2 = (int)productionTimeValuesData[i2].Parameters[0];
                y1 = (int)productionTimeValuesData[i1].Parameters[1];
                y2 = (int)productionTimeValuesData[i2].Parameters[1];
            }

            /// <summary>
            /// Uses &gt;= against Level, unlike the other getters, so a row with Level 5 already
            /// applies at level 5. There is no null check, because Parse returns null rather than
            /// building an instance without this table.
            /// </summary>
            public float[] GetItemsAmountForLevel(int level)
            {
                int selectedLevel = 0;
                for (int i = 0; i < itemAmountValuesData.Count; i++)
                {
                    if (level >= itemAmountValuesData[i].Level)
                    {
                        selectedLevel = i;
                    }
                }
                return itemAmountValuesData[selectedLevel].Parameters;
            }

            /// <summary>
            /// Uses the room type's own universal capacity table when Parse found one, and
            /// otherwise the generic universal table. Both paths use the strict Level rule.
            /// </summary>
            public float[] GetUnversalItemCapacityValues(Hospital.DiagRoomType diagRoomType, int level)
            {
                int selectedLevel = 0;
                if (itemUniversalCapValuesForTreatmentData != null && itemUniversalCapValuesForTreatmentData.ContainsKey(diagRoomType))
                {
                    for (int i = 0; i < itemUniversalCapValuesForTreatmentData[diagRoomType].Count; i++)
                    {
                        if (level > itemUniversalCapValuesForTreatmentData[diagRoomType][i].Level)
                        {
                            selectedLevel = i;
                        }
                    }
                    return itemUniversalCapValuesForTreatmentData[diagRoomType][selectedLevel].Parameters;
                }
                else
                {
                    for (int i = 0; i < itemUniversalCapValuesData.Count; i++)
                    {
                        if (level > itemUniversalCapValuesData[i].Level)
                        {
                            selectedLevel = i;
                        }
                    }
                    return itemUniversalCapValuesData[selectedLevel].Parameters;
                }
            }

            /// <summary>
            /// Joins the room tag and pack number into a key; for example, tag A and pack 2 give
            /// A_2. Returns null when that key has no rows, which is always the case for Wave
            /// instances built by Parse. Otherwise it picks the row by the strict Level rule.
            /// </summary>
            public float[] GetRequiredEnhancementsValues(string roomTag, int packNr, int level)
            {
                int selectedLevel = 0;
                string key = string.Format("{0}_{1}", roomTag, packNr);
                if (enhancmentRequirementsValuesData == null || !enhancmentRequirementsValuesData.ContainsKey(key) || enhancmentRequirementsValuesData[key].Count == 0)
                {
                    return null;
                }
                for (int i = 0; i < enhancmentRequirementsValuesData[key].Count; i++)
                {
                    if (level > enhancmentRequirementsValuesData[key][i].Level)
                    {
                        selectedLevel = i;
                    }
                }
                return enhancmentRequirementsValuesData[key][selectedLevel].Parameters;
            }

            /// <summary>
            /// Dedicated counterpart of the universal capacity lookup, with the same per-room
            /// override and the same fallback.
            /// </summary>
            public float[] GetDedicatedItemCapacityValues(Hospital.DiagRoomType diagRoomType, int level)
            {
                int selectedLevel = 0;
                if (itemDedicatedCapValuesForTreatmentData != null && itemDedicatedCapValuesForTreatmentData.ContainsKey(diagRoomType))
                {
                    for (int i = 0; i < itemDedicatedCapValuesForTreatmentData[diagRoomType].Count; i++)
                    {
                        if (level > itemDedicatedCapValuesForTreatmentData[diagRoomType][i].Level)
                        {
                            selectedLevel = i;
                        }
                    }
                    return itemDedicatedCapValuesForTreatmentData[diagRoomType][selectedLevel].Parameters;
                }
                else
                {
                    for (int i = 0; i < itemDedicatedCapValuesData.Count; i++)
                    {
                        if (level > itemDedicatedCapValuesData[i].Level)
                        {
                            selectedLevel = i;
                        }
                    }
                    return itemDedicatedCapValuesData[selectedLevel].Parameters;
                }
            }

            /// <summary>
            /// Builds one treatment's data from the shared parameter dictionary. Required keys are
            /// read with the indexer, so a missing key throws and Initialize catches it; a table
            /// that DeltaConfig fails to parse makes this method return null instead. The Wave
            /// prefix skips the time divisor, the enhancement requirements, the service amount
            /// table and the time bound tables, leaving them at 0, empty or null.
            /// </summary>
            public static BeautyPackValueData Parse(string prefix, Dictionary<string, object> parameters)
            {
                float serviceFunXPrangeMultiplierMin = Convert.ToSingle(parameters[string.Format("{0}{1}", prefix, FUN_PARAMETER_MIN)]);
                float serviceFunXPrangeMultiplierMax = Convert.ToSingle(parameters[string.Format("{0}{1}", prefix, FUN_PARAMETER_MAX)]);
                float serviceItemDedicatedRatio = Convert.ToSingle(parameters[string.Format("{0}{1}", prefix, DEDICATED_PARAMETER)]);

                int serviceTimeDivValue = 0;
                if (!prefix.Equals(BeautyPackConfig.WAVE_TREATMENT_PREFIX))
                {
                    // The value is converted through float and then truncated toward zero, so a
                    // stored 2.9 becomes 2.
                    serviceTimeDivValue = (int)Convert.ToSingle(parameters[DIV_PARAMETER]);
                }

                float serviceTimeXPRatio = Convert.ToSingle(parameters[string.Format("{0}{1}", prefix, XP_RATIO_PARAMETER)]);
                float serviceRandomCoinRewardMin = Convert.ToSingle(parameters[string.Format("{0}{1}", prefix, RANDOM_COIN_REWARD_MUTIPLIER_MIN)]);
                float serviceRandomCoinRewardMax = Convert.ToSingle(parameters[string.Format("{0}{1}", prefix, RANDOM_COIN_REWARD_MUTIPLIER_MAX)]);
                // Truncated the same way as the divisor, so 10.7 becomes 10.
                int minXPValue = (int)Convert.ToSingle(parameters[string.Format("{0}{1}", prefix, XP_MIN_VALUE_PARAMETER)]);
                float serviceXPPow = Convert.ToSingle(parameters[string.Format("{0}{1}", prefix, XP_POW_PARAMETER)]);

                Dictionary<string, List<DeltaConfig.LevelParamsValueData>> requiredEnhancements = new Dictionary<string, List<DeltaConfig.LevelParamsValueData>>();

                // Collects enhancement requirements from each key that starts with the unprefixed
                // stem. A key such as serviceRequiredEnhancements_A_2 splits on underscores into
                // the stem, room tag A and pack 2, and is stored under A_2. Any further parts are
                // ignored, and when several keys map to the same pair, the first non-empty one
                // enumerated is kept.
                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    // The Wave check sits inside the loop, so for Wave every entry is skipped and
                    // the dictionary stays empty.
                    if (prefix.Equals(BeautyPackConfig.WAVE_TREATMENT_PREFIX))
                    {
                        continue;
                    }
                    if (pair.Key.StartsWith(SERVICE_REQUIRED_ENHANCEMENTS))
                    {
                        string timeParams = pair.Key;
                        string[] parts = timeParams.Split('_');
                        // Keys with no room tag or no pack number are ignored.
                        if (parts.Length < 3)
                        {
                            continue;
                        }
                        string roomType = parts[1];
                        string packNr = parts[2];
                        List<DeltaConfig.LevelParamsValueData> enhancementDataValues = DeltaConfig.GetUnParsedLevelParamsValueList(pair.Value.ToString(), ENHANCEMENT_FIELD_AMOUNT);
                        // Rows that parse to null or to an empty list are dropped, so that pair
                        // reports null unless another key supplies it.
                        if (enhancementDataValues != null && enhancementDataValues.Count > 0)
                        {
                            string key = string.Format("{0}_{1}", roomType, packNr);
                            if (!requiredEnhancements.ContainsKey(key))
                            {
                                requiredEnhancements.Add(key, enhancementDataValues);
                            }
                        }
                    }
                }

                // Required for every treatment; if this table fails to parse, the whole treatment
                // is abandoned.
                DeltaConfig.ParamsValueData itemConstValuesData = DeltaConfig.ParamsValueData.Parse(parameters[string.Format("{0}{1}", prefix, ITEM_CONST_PARAMETER)].ToString(), ITEM_CONST_PARAMETER_FIELD_AMOUNT);

                if (itemConstValuesData == null)
                {
                    return null;
                }

                List<DeltaConfig.LevelParamsValueData> serviceAmountValuesData = null;
                if (!prefix.Equals(WAVE_TREATMENT_PREFIX))
                {
                    // Read from the unprefixed key and only for treatments other than Wave; a
                    // parse failure abandons the treatment.
                    serviceAmountValuesData = DeltaConfig.GetUnParsedLevelParamsValueList(parameters[SERVICE_AMOUNT_PARAMETER].ToString(), SERVICE_PARAMETER_FIELD_AMOUNT);
                    if (serviceAmountValuesData == null)
                    {
                        return null;
                    }
                }

                List<DeltaConfig.LevelParamsValueData> universalItemsChanceValuesData = null;
                // Optional key: the ContainsKey check means a missing key leaves the table null
                // instead of throwing.
                if (parameters.ContainsKey(String.Format("{0}{1}", prefix, UNIVERSAL_ITEM_CHANCE)))
                {
                    universalItemsChanceValuesData = DeltaConfig.GetUnParsedLevelParamsValueList(parameters[string.Format("{0}{1}", prefix, UNIVERSAL_ITEM_CHANCE)].ToString(), UNIVERSAL_ITEM_CHANCE_FIELD_AMOUNT);
                }

                // These rows carry no Level; each holds the x threshold and y value that
                // GetProductionTimeValuesForLevel reads.
                List<DeltaConfig.ParamsValueData> productionTimeValuesData = DeltaConfig.GetUnParsedParamsValueList(parameters[string.Format("{0}{1}", prefix, PRODUCTION_TIME)].ToString(), TIME_PARAMETER_FIELD_AMOUNT);

                if (productionTimeValuesData == null)
                {
                    return null;
                }

                List<DeltaConfig.LevelParamsValueData> itemAmountValuesData = DeltaConfig.GetUnParsedLevelParamsValueList(parameters[string.Format("{0}{1}", prefix, ITEM_AMOUNT_PARAMETER)].ToString(), ITEM_PARAMETER_FIELD_AMOUNT);

                if (itemAmountValuesData == null)
                {
                    return null;
                }

                List<DeltaConfig.LevelParamsValueData> itemUniversalCapValuesData = DeltaConfig.GetUnParsedLevelParamsValueList(parameters[string.Format("{0}{1}", prefix, UNIVERSAL_ITEM_CAPACITY)].ToString(), ITEM_CAP_PARAMETER_FIELD_AMOUNT);

                if (itemUniversalCapValuesData == null)
                {
                    return null;
                }

                List<DeltaConfig.LevelParamsValueData> itemDedicatedCapValuesData = DeltaConfig.GetUnParsedLevelParamsValueList(parameters[string.Format("{0}{1}", prefix, DEDICATED_ITEM_CAPACITY)].ToString(), ITEM_CAP_PARAMETER_FIELD_AMOUNT);

                if (itemDedicatedCapValuesData == null)
                {
                    return null;
                }

                List<DeltaConfig.LevelParamsValueData> timeBoundFactorMinValuesData = null;
                List<DeltaConfig.LevelParamsValueData> timeBoundFactorMaxValuesData = null;
                if (!prefix.Equals(WAVE_TREATMENT_PREFIX))
                {
                    // Each time bound row carries one value besides its Level.
                    timeBoundFactorMinValuesData = DeltaConfig.GetUnParsedLevelParamsValueList(parameters[string.Format("{0}{1}", prefix, TIME_BOUND_FACTOR_MIN)].ToString(), 1);
                    if (timeBoundFactorMinValuesData == null)
                    {
                        return null;
                    }

                    timeBoundFactorMaxValuesData = DeltaConfig.GetUnParsedLevelParamsValueList(parameters[string.Format("{0}{1}", prefix, TIME_BOUND_FACTOR_MAX)].ToString(), 1);
                    if (timeBoundFactorMaxValuesData == null)
                    {
                        return null;
                    }
                }

                // Per-room capacity overrides. After the prefixed stem is removed from a matching
                // key, the rest must be an exact DiagRoomType name, or the key is skipped.
                Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> itemUniversalCapValuesForTreatmentData = new Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>>();
                Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> itemDedicatedCapValuesForTreatmentData = new Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>>();

                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    if (pair.Key.StartsWith(String.Format("{0}{1}", prefix, UNIVERSAL_ITEM_CAPACITY_FOR_TREATMENT)))
                    {
                        string diagRoomTypeStr = pair.Key.Replace(String.Format("{0}{1}", prefix, UNIVERSAL_ITEM_CAPACITY_FOR_TREATMENT), string.Empty);
                        if (Enum.IsDefined(typeof(Hospital.DiagRoomType), diagRoomTypeStr))
                        {
                            Hospital.DiagRoomType diagRoomType = (Hospital.DiagRoomType)Enum.Parse(typeof(Hospital.DiagRoomType), diagRoomTypeStr);
                            List<DeltaConfig.LevelParamsValueData> parsedLevelParamsValueList = DeltaConfig.GetUnParsedLevelParamsValueList(pair.Value.ToString(), ITEM_CAP_PARAMETER_FIELD_AMOUNT);
                            itemUniversalCapValuesForTreatmentData.Add(diagRoomType, parsedLevelParamsValueList);
                        }
                    }
                    else if (pair.Key.StartsWith(String.Format("{0}{1}", prefix, DEDICATED_ITEM_CAPACITY_FOR_TREATMENT)))
                    {
                        string diagRoomTypeStr = pair.Key.Replace(String.Format("{0}{1}", prefix, DEDICATED_ITEM_CAPACITY_FOR_TREATMENT), string.Empty);
                        if (Enum.IsDefined(typeof(Hospital.DiagRoomType), diagRoomTypeStr))
                        {
                            Hospital.DiagRoomType diagRoomType = (Hospital.DiagRoomType)Enum.Parse(typeof(Hospital.DiagRoomType), diagRoomTypeStr);
                            List<DeltaConfig.LevelParamsValueData> parsedLevelParamsValueList = DeltaConfig.GetUnParsedLevelParamsValueList(pair.Value.ToString(), ITEM_CAP_PARAMETER_FIELD_AMOUNT);
                            itemDedicatedCapValuesForTreatmentData.Add(diagRoomType, parsedLevelParamsValueList);
                        }
                    }
                }

                // Arguments must follow the constructor's parameter order. Several neighbouring
                // parameters share a type, so swapping two of them would still compile.
                BeautyPackValueData returnValue = new BeautyPackValueData(
                    productionTimeValuesData,
                    serviceAmountValuesData,
                    itemAmountValuesData,
                    itemUniversalCapValuesData,
                    itemDedicatedCapValuesData,
                    itemConstValuesData,
                    minXPValue,
                    serviceFunXPrangeMultiplierMin,
                    serviceFunXPrangeMultiplierMax,
                    serviceItemDedicatedRatio,
                    serviceTimeDivValue,
                    serviceTimeXPRatio,
                    serviceRandomCoinRewardMin,
                    serviceRandomCoinRewardMax,
                    serviceXPPow,
                    itemUniversalCapValuesForTreatmentData,
                    itemDedicatedCapValuesForTreatmentData,
                    timeBoundFactorMinValuesData,
                    timeBoundFactorMaxValuesData,
                    requiredEnhancements,
                    universalItemsChanceValuesData);

                return returnValue;
            }
        }

        /// <summary>
        /// Holds the parsed data for both treatment types, keyed by TreatmentType.
        /// </summary>
        public class BeautyPackTreatmentValueData
        {
            /// <summary>
            /// Either value may be null when that treatment's Parse returned null.
            /// </summary>
            public Dictionary<TreatmentType, BeautyPackValueData> beautyPackValues;

            public BeautyPackTreatmentValueData(Dictionary< TreatmentType, BeautyPackValueData> beautyPackValues)
            {
                this.beautyPackValues = beautyPackValues;
            }

            /// <summary>
            /// Parses Relax first, then Wave. If the Relax parse throws, Wave is never parsed and
            /// the exception reaches Initialize.
            /// </summary>
            public static BeautyPackTreatmentValueData Parse(Dictionary<string, object> parameters)
            {
                BeautyPackValueData relaxTreatmentValues = BeautyPackValueData.Parse(BeautyPackConfig.RELAX_TREATMENT_PREFIX, parameters);
                BeautyPackValueData waveTreatmentValues = BeautyPackValueData.Parse(BeautyPackConfig.WAVE_TREATMENT_PREFIX, parameters);

                return new BeautyPackTreatmentValueData(new Dictionary<TreatmentType, BeautyPackValueData>()
                {
                    { TreatmentType.Relax, relaxTreatmentValues},
                    { TreatmentType.Wave, waveTreatmentValues}
                });
            }
        }

        /// <summary>
        /// Null until Initialize completes a parse; callers reach each treatment's data through
        /// this field.
        /// </summary>
        public static BeautyPackTreatmentValueData beautyPackTreatmentValues = null;

        /// <summary>
        /// Any exception from parsing, such as a missing key or a value Convert cannot turn into a
        /// float, is logged by its message only. The assignment then never happens, so the previous
        /// value of beautyPackTreatmentValues is kept.
        /// </summary>
        public static void Initialize(Dictionary<string, object> parameters)
        {
            try
            {
                BeautyPackConfig.beautyPackTreatmentValues = BeautyPackTreatmentValueData.Parse(parameters);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }
