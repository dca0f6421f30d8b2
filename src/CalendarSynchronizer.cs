/*
 * Converts calendar state to and from the save. The claim date, day key and first-sequence flag
 * become one '$'-separated string, while the config keys and values stay as two parallel lists.
 * LoadData always replaces data with a fresh Data before reading, so missing fields keep their
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class CalendarSynchronizer
{
    /// <summary>
    /// Month/day/year with literal slashes under the invariant culture, so saved dates parse the
    /// same in any locale; it carries no time part.
    /// </summary>
    public static string FORMAT = "MM'/'dd'/'yyyy";
    public Data data;

    private readonly char SEPARATOR = '$';

    public void SaveData(Hospital.Save save)
    {
        if (data == null)
        {
            return;
        }

        StringBuilder sb = new StringBuilder();
        // Field order must match INDEX, e.g. the date text followed by "$day1$0".
        sb.Append(data.CurrentDayClaimDate.ToString(FORMAT, CultureInfo.InvariantCulture));
        sb.Append(SEPARATOR);
        sb.Append(data.CurrentDayClaimKey.ToString());
        sb.Append(SEPARATOR);
        sb.Append(data.IsFirstCalendarSequencePassed ? 1 : 0);

        save.CalendarData = sb.ToString();
        // The lists are assigned by reference, so the save and data share the same list objects.
        save.CalendarConfigKeys = data.ConfigKeys;
        save.CalendarConfigValues = data.ConfigValues;
    }

    public void LoadData(Hospital.Save save)
    {
        data = new Data();

        string rawData = save.CalendarData;

        if (string.IsNullOrEmpty(rawData))
        {
            return;
        }

        string[] datas = rawData.Split(SEPARATOR);

        // Split always returns at least one element, so the date is read whenever the string is
        // non-empty; shorter strings leave later fields at their defaults.
        if (datas.Length > 0)
        {
            string time = datas[(int)INDEX.CURRENT_DAY_CLAIM_DATE];
            if (!string.IsNullOrEmpty(time))
            {
                data.CurrentDayClaimDate = DateTime.ParseExact(time, FORMAT, CultureInfo.InvariantCulture);
            }
        }

        if (datas.Length > 1)
        {
            // Enum.Parse throws on a name that isn't a Days member, and int.Parse below throws on
            // non-numeric text.
            data.CurrentDayClaimKey = (CalendarConfig.Days)Enum.Parse(typeof(CalendarConfig.Days), datas[(int)INDEX.CURRENT_DAY_CLAIM_KEY]);
        }

        if (datas.Length > 2)
        {
            data.IsFirstCalendarSequencePassed = int.Parse(datas[(int)INDEX.IF_FIRST_CALENDAR_PASSED]) == 1;
        }

        data.ConfigKeys = save.CalendarConfigKeys;
        data.ConfigValues = save.CalendarConfigValues;
    }

    public class Data
    {
        public DateTime CurrentDayClaimDate = new DateTime(1970, 1, 1, 0, 0, 0);
        public CalendarConfig.Days CurrentDayClaimKey;
        public bool IsFirstCalendarSequencePassed;
        public List<string> ConfigKeys;
        public List<string> ConfigValues;

        /// <summary>
        /// Pairs keys with values by position. Mismatched counts or a null list give an empty
        /// dictionary, and a duplicate key makes Add throw.
        /// </summary>
        public Dictionary<string, object> GetRewardData()
        {
            Dictionary<string, object> returnValue = new Dictionary<string, object>();

            if (ConfigKeys != null && ConfigValues != null && ConfigKeys.Count == ConfigValues.Count)
            {
                for (int i = 0; i < ConfigKeys.Count; i++)
                {
                    returnValue.Add(ConfigKeys[i], ConfigValues[i]);
                }
            }

            return returnValue;
        }
    }

    private enum INDEX
    {
        CURRENT_DAY_CLAIM_DATE,
        CURRENT_DAY_CLAIM_KEY,
        IF_FIRST_CALENDAR_PASSED,
    }
}
