/*
 * Static helpers that turn a number of seconds into a readable duration, using Russian unit words
 * when the current localisation language is "Russian" and English otherwise. Both split the value
 * with TimeSpan, append each shown unit from largest to smallest, and fall back to a one-second
 * text when nothing was appended. They differ in which smaller units they drop once larger ones
 * are present.
 */
using System;
using System.Text;
using UnityEngine;

namespace SimpleUI
{
    public static class TimeHelper
    {
        /// <summary>
        /// Seconds are dropped only when the hour part is non-zero. So 3725 s gives "1 h 2 min ",
        /// 125 s gives "2 min 5 sec", and 86465 s (1 day, 0 h, 1 min, 5 s) gives "1 day 1 min 5
        /// sec". A trailing space can remain.
        /// </summary>
        public static string GetFormattedTime(int seconds)
        {
            var isRussian = I2.Loc.LocalizationManager.CurrentLanguage.Equals("Russian");
            TimeSpan timespan = TimeSpan.FromSeconds(seconds);
            StringBuilder builder = new StringBuilder();
            if (timespan.Days != 0)
            {
                builder.Append(timespan.Days);
                builder.Append(isRussian ? " дни " : " day ");
            }
            if (timespan.Hours != 0)
            {
                builder.Append(timespan.Hours);
                builder.Append(isRussian ? " ч " : " h ");
            }
            if (timespan.Minutes != 0)
            {
                builder.Append(timespan.Minutes);
                builder.Append(isRussian ? " мин " : " min ");
            }
            if (timespan.Seconds != 0 && timespan.Hours == 0)
            {
                builder.Append(timespan.Seconds);
                builder.Append(isRussian ? " сек" : " sec");
            }
            // Zero seconds appends nothing, so the result reads "1 sec" rather than being empty.
            if (builder.Length == 0)
            {
                builder.Append(isRussian ? "1 сек" : "1 sec");
            }
            return builder.ToString();
        }
        
        public static string GetFormattedShortTime(int seconds)
        {
            var isRussian = I2.Loc.LocalizationManager.CurrentLanguage.Equals("Russian");
            TimeSpan timespan = TimeSpan.FromSeconds(seconds);
            StringBuilder builder = new StringBuilder();
            if (timespan.Days != 0)
            {
                builder.Append(timespan.Days);
                builder.Append(isRussian ? "д " : "d ");
            }
            if (timespan.Hours != 0)
            {
                builder.Append(timespan.Hours);
                builder.Append(isRussian ? "ч " : "h ");
            }
            else if (timespan.Days != 0)
            {
                builder.Append(timespan.Minutes);
                builder.Append(isRussian ? "м " : "m ");
            }
            // Minutes appear through this path only below one day, so a value with days never
            // shows both hours and minutes: 90061 s gives "1d 1h ".
            if (timespan.Minutes != 0 && timespan.Days == 0)
            {
                builder.Append(timespan.Minutes);
                builder.Append(isRussian ? "м " : "m ");
            }
            // Seconds appear only below one hour: 61 s gives "1m 1s" and 3661 s gives "1h 1m ".
            if (timespan.Hours < 1 && timespan.Seconds != 0 && timespan.Hours == 0 && timespan.Days == 0)
            {
                builder.Append(timespan.Seconds);
                builder.Append(isRussian ? "с" : "s");
            }
            if (builder.Length == 0)
            {
                builder.Append(isRussian ? "1с" : "1s");
            }
            return builder.ToString();
        }
    }
}
