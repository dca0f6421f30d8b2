using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Add guy offer config.
/// Defines the data related to the add guy offer like rewards, frequency, ranges, etc.
/// </summary>
/// <remarks>
/// OfferTimeValue - Duration of the OfferCallToAction.
/// OfferCoolDownWhenPreviousNotUsed - Cooldown time if the offer is not taken.
/// OfferCoolDownWhenPreviousUsed - Cooldown time if the offer is taken.
/// OfferCoolDownWhenPreviousUsed_FirstValues - A set of OfferCoolDownWhenPreviousUsed start values.
///
/// All values that are ranged are defined with two values - Min and Max.
/// </remarks>
public class AdGuyOfferConfig
{
    /// <summary>
    /// Add guy offer time value.
    /// </summary>
    private const string ADD_GUY_OFFER_TIME_VALUE = "addGuyOfferTimeValue";

    /// <summary>
    /// Add guy offer cool down when previous not used.
    /// </summary>
    private const string ADD_GUY_OFFER_COOLDOWN_WHEN_PREVIOUS_NOT_USED = "addGuyOfferCoolDownWhenPreviousNotUsed";

    /// <summary>
    /// Add guy offer cool down when previous used.
    /// </summary>
    private const string ADD_GUY_OFFER_COOLDOWN_WHEN_PREVIOUS_USED = "addGuyOfferCoolDownWhenPreviousUsed";

    /// <summary>
    /// Add guy offer cool down when previous used_ first valu es.
    /// </summary>
    private const string ADD_GUY_OFFER_COOLDOWN_WHEN_PREVIOUS_USED_FIRST_VALUES = "addGuyOfferCoolDownWhenPreviousUsed_FirstValues";

    /// <summary>
    /// Add guy offer level unlock.
    /// </summary>
    private const string ADD_GUY_OFFER_UNLOCK_LEVEL = "addGuyOfferUnlockLevel";

    /// <summary>
    /// The add guy offer item chance
    /// </summary>
    private const string ADD_GUY_OFFER_ITEM_CHANCE = "addGuyOfferItemChance_";

    /// <summary>
    /// The add guy offer item min max range parameter
    /// </summary>
    private const string ADD_GUY_OFFER_MIN_MAX_RANGE = "addGuyOfferMinMaxRange_";

    /// <summary>
    /// A range string must split on ';' into exactly this many parts, "min;max"; any other count
    /// yields no range.
    /// </summary>
    private const int RANGE_PARAMETERS_AMOUNT = 2;

    /// <summary>
    /// Loaded ad guy offer values.
    /// </summary>
    public static AdGuyOfferValueData AdGuyOfferValues = null;

    /// <summary>
    /// Initialize the specified parameters.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    public static void Initialize(Dictionary<string, object> parameters)
    {
        // A missing key or bad number aborts the whole parse. The error is only logged, and
        // AdGuyOfferValues keeps its previous value, which is null if no parse has succeeded.
        try
        {
            AdGuyOfferValues = AdGuyOfferValueData.Parse(parameters);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    /// <summary>
    /// Values that are stored after parsing the server delta config.
    /// </summary>
    public class AdGuyOfferValueData
    {
        #region Private values

        private int offerCoolDownWhenPreviousNotUsed;
        private int offerCoolDownWhenPreviousUsed;
        /// <summary>
        /// Cooldowns for the first uses, in order. Past its end the single
        /// offerCoolDownWhenPreviousUsed applies.
        /// </summary>
        private List<int> offerCoolDownWhenPreviousUsed_FirstValues = new List<int>();

        private Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, int> rewardsChances = new Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, int>();
        private Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, RangeAdGuyOfferValues> rewardsRanges = new Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, RangeAdGuyOfferValues>();

        #endregion Private values

        #region Properties

        /// <summary>
        /// Offer duration
        /// </summary>
        public int OfferTimeValue { get; private set; }

        /// <summary>
        /// Unlock level
        /// </summary>
        public int UnlockLevel { get; private set; }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="AdGuyOfferValueData"/> class
        /// </summary>
        /// <param name="offerTimeValue"></param>
        /// <param name="offerCoolDownWhenPreviousNotUsed"></param>
        /// <param name="offerCoolDownWhenPreviousUsed"></param>
        /// <param name="unlockLevel"></param>
        /// <param name="offerCoolDownWhenPreviousUsed_FirstValues"></param>
        /// <param name="rewardsChances"></param>
        /// <param name="rewardsRanges"></param>
        public AdGuyOfferValueData(int offerTimeValue, int offerCoolDownWhenPreviousNotUsed, int offerCoolDownWhenPreviousUsed, int unlockLevel, List<int> offerCoolDownWhenPreviousUsed_FirstValues, Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, int> rewardsChances, Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, RangeAdGuyOfferValues> rewardsRanges)
        {
            // The lists and dictionaries are kept by reference, not copied.
            this.OfferTimeValue = offerTimeValue;
            this.UnlockLevel = unlockLevel;
            this.offerCoolDownWhenPreviousNotUsed = offerCoolDownWhenPreviousNotUsed;
            this.offerCoolDownWhenPreviousUsed = offerCoolDownWhenPreviousUsed;
            this.offerCoolDownWhenPreviousUsed_FirstValues = offerCoolDownWhenPreviousUsed_FirstValues;
            this.rewardsChances = rewardsChances;
            this.rewardsRanges = rewardsRanges;
        }

        #region Public methods

        /// <summary>
        /// Gets the offer time based on the user previous offer usage
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetOffferCoolDownWhenPreviousUsed(int index = 0)
        {
            // With first values "30;60", index 0 gives 30, index 1 gives 60 and index 2 or more
            // gives the plain used cooldown. The index must not be negative.
            if (index < offerCoolDownWhenPreviousUsed_FirstValues.Count)
            {
                return offerCoolDownWhenPreviousUsed_FirstValues[index];
            }

            return offerCoolDownWhenPreviousUsed;
        }

        /// <summary>
        /// Gets the offer time when the user did not take the offer from last time.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetOffferCoolDownWhenPreviousNotUsed(int index = 0)
        {
            // The index is ignored; every call returns the same cooldown.
            return offerCoolDownWhenPreviousNotUsed;
        }

        public int GetRewardChance(AdGuyOfferRewardRandomizer.AdGuyRewardType rewardType)
        {
            if (rewardsChances.ContainsKey(rewardType))
            {
                return rewardsChances[rewardType];
            }

            // -1 marks a reward type with no configured chance, so callers can tell it apart from
            // a configured 0.
            return -1;
        }

        public bool GetRewardRange(AdGuyOfferRewardRandomizer.AdGuyRewardType rewardType, out int min, out int max)
        {
            if (rewardsRanges.ContainsKey(rewardType))
            {
                min = rewardsRanges[rewardType].Min;
                max = rewardsRanges[rewardType].Max;

                return true;
            }

            // An unconfigured reward type yields the range 1..1 and returns false.
            min = 1;
            max = 1;
            return false;
        }
        #endregion

        #region Static

        /// <summary>
        /// Parse delta config data.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="parameters">Parameters.</param>
        public static AdGuyOfferValueData Parse(Dictionary<string, object> parameters)
        {
            // Each value is read as a float and cast toward zero, so 12.7 becomes 12. A missing
            // key throws, which fails the whole parse.
            int offerTimeValue = (int)Convert.ToSingle(parameters[ADD_GUY_OFFER_TIME_VALUE]);
            int offerCoolDownWhenPreviousNotUsed = (int)Convert.ToSingle(parameters[ADD_GUY_OFFER_COOLDOWN_WHEN_PREVIOUS_NOT_USED]);
            int offerCoolDownWhenPreviousUsed = (int)Convert.ToSingle(parameters[ADD_GUY_OFFER_COOLDOWN_WHEN_PREVIOUS_USED]);
            int unlockLevel = (int)Convert.ToSingle(parameters[ADD_GUY_OFFER_UNLOCK_LEVEL]);

            // First values
            List<int> offerCoolDownWhenPreviousUsed_FirstValues = new List<int>();
            Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, int> rewardsChances = new Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, int>();
            Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, RangeAdGuyOfferValues> rewardsRanges = new Dictionary<AdGuyOfferRewardRandomizer.AdGuyRewardType, RangeAdGuyOfferValues>();

            // The key must exist. An empty value leaves the list empty, so every used cooldown
            // falls back to the single value.
            var output = parameters[ADD_GUY_OFFER_COOLDOWN_WHEN_PREVIOUS_USED_FIRST_VALUES].ToString();
            
            if (!String.IsNullOrEmpty(output))
            {
                // "30;60;120" gives [30, 60, 120]. Any entry that is not an integer throws,
                // including the empty entry left by a trailing ';'.
                var strOfferCoolDownWhenPreviousUsed_FirstValues = output.Split(';');
                if (strOfferCoolDownWhenPreviousUsed_FirstValues != null && strOfferCoolDownWhenPreviousUsed_FirstValues.Length > 0)
                {
                    for (int paramIndex = 0; paramIndex < strOfferCoolDownWhenPreviousUsed_FirstValues.Length; ++paramIndex)
                    {
                        var value = Int32.Parse(strOfferCoolDownWhenPreviousUsed_FirstValues[paramIndex]);
                        offerCoolDownWhenPreviousUsed_FirstValues.Add(value);
                    }
                }
            }

            // Now parse the rewards chance and range values
            foreach (KeyValuePair<string, object> item in parameters)
            {
                // The text after the prefix must match an AdGuyRewardType name exactly, including
                // case. Keys with unknown suffixes are skipped without error.
                if (item.Key.StartsWith(ADD_GUY_OFFER_ITEM_CHANCE))
                {
                    var strRewardType = item.Key.Replace(ADD_GUY_OFFER_ITEM_CHANCE, string.Empty);

                    if (Enum.IsDefined(typeof(AdGuyOfferRewardRandomizer.AdGuyRewardType), strRewardType))
                    {
                        AdGuyOfferRewardRandomizer.AdGuyRewardType rewardType = (AdGuyOfferRewardRandomizer.AdGuyRewardType)Enum.Parse(typeof(AdGuyOfferRewardRandomizer.AdGuyRewardType), strRewardType);
                        // The chance is truncated like the values above, so 33.9 becomes 33.
                        var value = (int)Convert.ToSingle(item.Value.ToString());
                        rewardsChances.Add(rewardType, value);
                    }
                }
                else if (item.Key.StartsWith(ADD_GUY_OFFER_MIN_MAX_RANGE))
                {
                    var strRewardType = item.Key.Replace(ADD_GUY_OFFER_MIN_MAX_RANGE, string.Empty);

                    if (Enum.IsDefined(typeof(AdGuyOfferRewardRandomizer.AdGuyRewardType), strRewardType))
                    {
                        AdGuyOfferRewardRandomizer.AdGuyRewardType rewardType = (AdGuyOfferRewardRandomizer.AdGuyRewardType)Enum.Parse(typeof(AdGuyOfferRewardRandomizer.AdGuyRewardType), strRewardType);
                        // A range without exactly two parts is dropped, so that reward falls back
                        // to 1..1 in GetRewardRange. A part that is not an integer throws instead.
                        var value = RangeAdGuyOfferValues.Parse(item.Value.ToString());

                        if (value != null)
                        {
                            rewardsRanges.Add(rewardType, value);
                        }
                    }
                }
            }

            return new AdGuyOfferValueData(
                offerTimeValue,
                offerCoolDownWhenPreviousNotUsed,
                offerCoolDownWhenPreviousUsed,
                unlockLevel,
                offerCoolDownWhenPreviousUsed_FirstValues,
                rewardsChances,
                rewardsRanges);
        }
        #endregion

        /// <summary>
        /// A range of reward values.
        /// </summary>
        public class RangeAdGuyOfferValues
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RangeAdGuyOfferValues"/> class.
            /// </summary>
            /// <param name="min">Minimum range value inclusive.</param>
            /// <param name="max">Maximum range value inclusive.</param>
            public RangeAdGuyOfferValues(int min, int max)
            {
                this.Min = min;
                this.Max = max;
            }

            #region Properties

            /// <summary>
            /// Min
            /// </summary>
            public int Min { get; private set; }

            /// <summary>
            /// Max
            /// </summary>
            public int Max { get; private set; }

            #endregion

            /// <summary>
            /// Parse the specified data.
            /// </summary>
            /// <param name="data">Data.</param>
            public static RangeAdGuyOfferValues Parse(string data)
            {
                // "5;20" gives Min 5 and Max 20. "5" and "5;20;30" both give null. The two parts
                // are taken in the order written.
                if (!string.IsNullOrEmpty(data))
                {
                    var values = data.Split(';');
                    if (values != null && values.Length == RANGE_PARAMETERS_AMOUNT)
                    {
                        return new RangeAdGuyOfferValues(
                            int.Parse(values[0]),
                            int.Parse(values[1]));
                    }
                }

                return null;
            }
        }
    }
}
