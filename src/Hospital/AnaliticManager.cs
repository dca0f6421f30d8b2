using System;
using System.Globalization;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Keeps the player's lifetime analytic data on the device: when the game was first started,
    /// how many sessions were played and when the last one began. Loaded once per sign-in.
    /// </summary>
    public class AnaliticManager
    {
        private const string FIRST_LAUNCH_KEY = "Analitic_FirstLaunchUtc";
        private const string SESSION_COUNT_KEY = "Analitic_SessionCount";
        private const string LAST_SESSION_KEY = "Analitic_LastSessionUtc";

        private static AnaliticManager instance;

        public static AnaliticManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AnaliticManager();
                }
                return instance;
            }
        }

        private DateTime FirstLaunch { get; set; }

        private DateTime LastSessionStart { get; set; }

        private int SessionCount { get; set; }

        private bool IsLoaded { get; set; }

        /// <summary>
        /// Reads the stored data and counts this session; the first call on a device records the
        /// first launch. Later calls in the same run only reread the values.
        /// </summary>
        public void LoadAnaliticData()
        {
            DateTime now = DateTime.UtcNow;
            FirstLaunch = ReadDate(FIRST_LAUNCH_KEY, now);
            if (!PlayerPrefs.HasKey(FIRST_LAUNCH_KEY))
            {
                PlayerPrefs.SetString(FIRST_LAUNCH_KEY, now.ToString("o", CultureInfo.InvariantCulture));
            }

            if (!IsLoaded)
            {
                SessionCount = PlayerPrefs.GetInt(SESSION_COUNT_KEY, 0) + 1;
                PlayerPrefs.SetInt(SESSION_COUNT_KEY, SessionCount);
                LastSessionStart = now;
                PlayerPrefs.SetString(LAST_SESSION_KEY, now.ToString("o", CultureInfo.InvariantCulture));
                PlayerPrefs.Save();
                IsLoaded = true;
            }
            else
            {
                SessionCount = PlayerPrefs.GetInt(SESSION_COUNT_KEY, SessionCount);
                LastSessionStart = ReadDate(LAST_SESSION_KEY, LastSessionStart);
            }

            Debug.Log(string.Format("Analitic data: first launch {0:u}, session {1}", FirstLaunch, SessionCount));
        }

        private static DateTime ReadDate(string key, DateTime fallback)
        {
            DateTime value;
            if (PlayerPrefs.HasKey(key) && DateTime.TryParse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind, out value))
            {
                return value;
            }
            return fallback;
        }
    }
}
