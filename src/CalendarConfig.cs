/*
 * Keeps a five-day reward calendar in static state. A fixed table maps each day to the day after
 * it, and Initialize fills each day's gift image and reward list from raw strings keyed by day
 * name, taken from the remote config or from GetFallbackData. Each raw value is split at SEPARATOR
 * into an image name and reward text, and ResourcesFactory parses the reward text. GetNextDay and
 * Data.GetState then answer questions about progress through the cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CalendarConfig
{
    #region FIELDS

    public enum Days
    {
        day1,
        day2,
        day3,
        day4,
        day5
    }

    public enum GiftImage
    {
        Coins1 = 1,
        Coins2 = 2,
        Coins3 = 3,
        Coins4 = 4,
        CoinsAndDiamonds = 5,
        Diamonds = 6,
        Giftbox = 7
    }

    public class Data
    {
        public Days nextDay;

        public GiftImage giftImage;

        #region RESOURCES/CRAFTS DATA

        public List<BaseResourceModel> resourceModels;

        #endregion

        public Data(Days nextDay)
        {
            this.nextDay = nextDay;
        }

        public enum State
        {
            Completed,
            Current,
            Next
        }

        /// <summary>
        /// Compares by enum order: with relativeDay day3, day3 is Current, day4 is Next and day1 is
        /// Completed.
        /// </summary>
        public State GetState(Days day, Days relativeDay)
        {
            if (day == relativeDay)
                return State.Current;

            return day > relativeDay ? State.Next : State.Completed;
        }
    }

    /// <summary>
    /// Successor table: day5 maps back to day1, so the cycle repeats.
    /// </summary>
    public static Dictionary<Days, Data> data = new Dictionary<Days, Data>()
    {
      {Days.day1, new Data(Days.day2)},
      {Days.day2, new Data(Days.day3)},
      {Days.day3, new Data(Days.day4)},
      {Days.day4, new Data(Days.day5)},
      {Days.day5, new Data(Days.day1)},
    };

    public static Dictionary<string, object> rawData = new Dictionary<string, object>();

    /// <summary>
    /// Separate gift descriptor and rewards
    /// </summary>
    public static char SEPARATOR = '?';

    public static int GIFT_IMAGE_INDEX = 0;

    public static int GIFT_REWARD_DATA_INDEX = 1;

    private const string FALLBACK_RESOURCE = "calendar_config";

    #endregion

    #region PUBLIC METHODS

    public static Days GetNextDay(Days currentDay)
    {
        // A value missing from the table, such as an int cast to Days, restarts the cycle at day1.
        if (!data.ContainsKey(currentDay))
        {
            return Days.day1;
        }

        return data[currentDay].nextDay;
    }

    /// <summary>
    /// The bundled calendar (Resources/calendar_config.json: the day keys and values the remote
    /// config sends), used when the remote config sends none. Empty when the file is missing.
    /// </summary>
    public static Dictionary<string, object> GetFallbackData()
    {
        Dictionary<string, object> fallback = new Dictionary<string, object>();
        TextAsset asset = Resources.Load<TextAsset>(FALLBACK_RESOURCE);
        if (asset != null && !string.IsNullOrEmpty(asset.text))
        {
            Dictionary<string, string> days = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
            if (days != null)
            {
                foreach (KeyValuePair<string, string> day in days)
                {
                    // Values are stored as strings, so Initialize's ToString returns them
                    // unchanged.
                    fallback.Add(day.Key, day.Value);
                }
            }
        }

        return fallback;
    }

    public static void ClearData()
    {
        foreach (KeyValuePair<Days, Data> pair in data)
        {
            // resourceModels stays null for a day until Initialize has parsed a value for it.
            if (data[pair.Key].resourceModels != null)
            {
                data[pair.Key].resourceModels.Clear();
            }
        }
    }
    #endregion

    /// <summary>
    /// Extract data from provided dictionary and caches in direct model
    /// </summary>
    public static void Initialize(Dictionary<string, object> rawDictionary)
    {
        ClearData();

        rawData.Clear();
        // rawData now refers to the caller's dictionary, so the Remove below also changes the
        // caller's dictionary.
        rawData = rawDictionary;
        string key = "ddnaIsPersistent";
        if (rawData != null && rawData.ContainsKey(key))
        {
            rawData.Remove(key);
        }

        foreach (KeyValuePair<string, object> pair in rawDictionary)
        {
            string day_raw = pair.Key.ToString();
            string raw = pair.Value.ToString();
            try
            {
                // An unknown day name makes Enum.Parse throw, and the catch logs it, so a bad
                // entry skips only itself.
                Days day = (Days)Enum.Parse(typeof(Days), day_raw);
                if (!data.ContainsKey(day))
                {
                    continue;
                }
                // For example, "Coins2?rewards" gives temp[0] "Coins2" and temp[1] "rewards".
                // Enum.Parse also accepts a number such as "5", which gives CoinsAndDiamonds.
                // Without a separator, temp[1] is out of range, and the exception comes after
                // giftImage is already set.
                string[] temp = raw.Split(SEPARATOR);

                data[day].giftImage = (GiftImage)Enum.Parse(typeof(GiftImage), temp[GIFT_IMAGE_INDEX]);
                data[day].resourceModels = ResourcesFactory.Get<BaseResourceModel>(temp[GIFT_REWARD_DATA_INDEX],
                    new ResourcesWithDrawParser());
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the loop goes on to the next day.
                Debug.LogError(ex.Message);
            }
        }
    }
}
