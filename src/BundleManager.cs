using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Hospital;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the remote settings of the game: the bundle config downloaded at start (mastery config,
/// feature flags, balance values), the loading-scene config that the remote-config service sends,
/// and the addresses of the game's web services. Every getter falls back to the value written
/// here when neither config has one. The first instance survives scene loads.
/// </summary>
public class BundleManager : MonoBehaviour
{
    /// <summary>
    /// The bundle config as downloaded (JSON).
    /// </summary>
    public class BundleConfig
    {
        public Dictionary<string, string> MasterySystemConfig = new Dictionary<string, string>();

        public Dictionary<string, string> Params = new Dictionary<string, string>();

        public bool TapjoyEnabled;
    }

    /// <summary>
    /// The parameters of the loading_scene_config decision point.
    /// </summary>
    public class LoadingSceneConfig
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetUp(Dictionary<string, object> parameters)
        {
            this.parameters = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
        }

        public bool TryGet(string key, out string value)
        {
            object raw;
            if (parameters.TryGetValue(key, out raw) && raw != null)
            {
                value = Convert.ToString(raw, CultureInfo.InvariantCulture);
                return true;
            }
            value = null;
            return false;
        }
    }

    public static LoadingSceneConfig loadingSceneConfig = new LoadingSceneConfig();

    private const string CONFIG_CACHE_FILE = "bundle_config.json";

    private const string PARTICLES_IN_GAME_KEY = "particlesInGame";
    private const string BADGE_ROTATE_DURATION_KEY = "badgeRotateDuration";
    private const string CALENDAR_PUSH_HOUR_KEY = "calendarPushHour";
    private const string CALENDAR_END_DAY_PUSH_HOUR_KEY = "calendarEndDayPushHour";
    private const string DIAMONDS_PER_LEVEL_AFTER_50_KEY = "diamondAmountPerLevelUpAfter50";
    private const string GOLD_FACTOR_AFTER_50_KEY = "goldFactorForLevelUpRewardAfter50";
    private const string FB_REMINDER_INTERVAL_KEY = "openFBReminderPopupIntervalInSeconds";
    private const string RATE_US_AFTER_YES_KEY = "rateUsDisplayAfterYes";
    private const string RATE_US_LEVELS_KEY = "rateUsInitLevels";
    private const string TARGET_STORY_VERSION_KEY = "targetStoryVersion";
    private const string RANDOM_FRIENDS_RELOAD_KEY = "randomFriendsReload";

    // Values used when no config names them.
    private const bool DEFAULT_PARTICLES_IN_GAME = true;
    private const int DEFAULT_BADGE_ROTATE_DURATION = 10;
    private const int DEFAULT_CALENDAR_PUSH_HOUR = 10;
    private const int DEFAULT_CALENDAR_END_DAY_PUSH_HOUR = 20;
    private const int DEFAULT_DIAMONDS_PER_LEVEL_AFTER_50 = 5;
    private const float DEFAULT_GOLD_FACTOR_AFTER_50 = 100f;
    private const int DEFAULT_FB_REMINDER_INTERVAL = 3600;
    private const bool DEFAULT_RATE_US_AFTER_YES = false;
    private const string DEFAULT_RATE_US_LEVELS = "5,10";
    private const int DEFAULT_TARGET_STORY_VERSION = -1;
    private const int DEFAULT_RANDOM_FRIENDS_RELOAD = 3600;

    private const string DEFAULT_SERVICE_URL = "http://localhost/";

    [Tooltip("Address of the bundle config (JSON); empty means none is downloaded")]
    public string bundleConfigURL = "";

    [Tooltip("Base address of the game's web services")]
    public string serviceURL = DEFAULT_SERVICE_URL;

    public BundleConfig config;

    private static BundleManager instance;

    public static BundleManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Downloads the bundle config; when that fails the copy kept from the last download is used,
    /// and without one config stays null (callers then use their defaults). onDone runs when the
    /// config is settled.
    /// </summary>
    public void LoadConfig(Action onDone)
    {
        StartCoroutine(LoadConfigRoutine(onDone));
    }

    private IEnumerator LoadConfigRoutine(Action onDone)
    {
        string downloaded = null;
        if (!string.IsNullOrEmpty(bundleConfigURL))
        {
            WWW request = new WWW(bundleConfigURL);
            yield return request;
            if (string.IsNullOrEmpty(request.error))
            {
                downloaded = request.text;
            }
            else
            {
                Debug.LogWarning("Bundle config download failed: " + request.error);
            }
        }

        BundleConfig loaded = Parse(downloaded);
        if (loaded != null)
        {
            WriteCache(downloaded);
        }
        else
        {
            loaded = Parse(ReadCache());
        }
        if (loaded != null)
        {
            config = loaded;
        }
        Debug.Log(config != null ? "Bundle config loaded" : "No bundle config; defaults are used");

        if (onDone != null)
        {
            onDone();
        }
    }

    private static BundleConfig Parse(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        try
        {
            return JsonConvert.DeserializeObject<BundleConfig>(json);
        }
        catch (JsonException ex)
        {
            Debug.LogError("Bundle config is not valid: " + ex.Message);
            return null;
        }
    }

    private static string CachePath()
    {
        return Path.Combine(Application.persistentDataPath, CONFIG_CACHE_FILE);
    }

    private static void WriteCache(string json)
    {
        try
        {
            File.WriteAllText(CachePath(), json);
        }
        catch (IOException ex)
        {
            Debug.LogWarning("Bundle config not cached: " + ex.Message);
        }
    }

    private static string ReadCache()
    {
        string path = CachePath();
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public bool TapjoyEnabled()
    {
        return config != null && config.TapjoyEnabled;
    }

    #region values

    /// <summary>
    /// The value of key from the loading-scene config, else from the bundle config, else null.
    /// </summary>
    private static string GetValue(string key)
    {
        string value;
        if (loadingSceneConfig != null && loadingSceneConfig.TryGet(key, out value))
        {
            return value;
        }
        if (instance != null && instance.config != null && instance.config.Params != null
            && instance.config.Params.TryGetValue(key, out value))
        {
            return value;
        }
        return null;
    }

    private static int GetInt(string key, int fallback)
    {
        float value;
        string raw = GetValue(key);
        return raw != null && float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : fallback;
    }

    private static float GetFloat(string key, float fallback)
    {
        float value;
        string raw = GetValue(key);
        return raw != null && float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
    }

    private static bool GetBool(string key, bool fallback)
    {
        bool value;
        string raw = GetValue(key);
        if (raw == null)
        {
            return fallback;
        }
        if (bool.TryParse(raw, out value))
        {
            return value;
        }
        return raw == "1" ? true : raw == "0" ? false : fallback;
    }

    public static int GetParamByKey(BalancedParam.Key key, int defaultValue)
    {
        return GetInt(key.ToString(), defaultValue);
    }

    public static bool IsParticlesInGameEnabled()
    {
        return GetBool(PARTICLES_IN_GAME_KEY, DEFAULT_PARTICLES_IN_GAME);
    }

    /// <summary>
    /// Seconds an offer stays on the HUD badge before the next one is shown.
    /// </summary>
    public static int GetBadgeRotateDuration()
    {
        return GetInt(BADGE_ROTATE_DURATION_KEY, DEFAULT_BADGE_ROTATE_DURATION);
    }

    /// <summary>
    /// Hour of day (0-23) of the calendar reminder.
    /// </summary>
    public static int GetCalendarPushHour()
    {
        return Mathf.Clamp(GetInt(CALENDAR_PUSH_HOUR_KEY, DEFAULT_CALENDAR_PUSH_HOUR), 0, 23);
    }

    /// <summary>
    /// Hour of day (0-23) of the end-of-day calendar reminder.
    /// </summary>
    public static int GetCalendarEndDayPushHour()
    {
        return Mathf.Clamp(GetInt(CALENDAR_END_DAY_PUSH_HOUR_KEY, DEFAULT_CALENDAR_END_DAY_PUSH_HOUR), 0, 23);
    }

    public static int GetDiamondAmountPerLevelUpAfter50()
    {
        return GetInt(DIAMONDS_PER_LEVEL_AFTER_50_KEY, DEFAULT_DIAMONDS_PER_LEVEL_AFTER_50);
    }

    public static float GetGoldFactorForLevelUpRewardAfter50()
    {
        return GetFloat(GOLD_FACTOR_AFTER_50_KEY, DEFAULT_GOLD_FACTOR_AFTER_50);
    }

    public static int GetOpenFBReminderPopupIntervalInSeconds()
    {
        return GetInt(FB_REMINDER_INTERVAL_KEY, DEFAULT_FB_REMINDER_INTERVAL);
    }

    public static bool GetRateUsBoolDisplayAfterYes()
    {
        return GetBool(RATE_US_AFTER_YES_KEY, DEFAULT_RATE_US_AFTER_YES);
    }

    /// <summary>
    /// Levels at which the rate-us popup may open, from a list like "5,10".
    /// </summary>
    public static List<int> GetRateUsInitLevelList()
    {
        string raw = GetValue(RATE_US_LEVELS_KEY) ?? DEFAULT_RATE_US_LEVELS;
        List<int> levels = new List<int>();
        foreach (string part in raw.Split(new[] { ',', '/', ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int level;
            if (int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out level))
            {
                levels.Add(level);
            }
        }
        return levels;
    }

    /// <summary>
    /// The story database version the game should have; -1 when none is known.
    /// </summary>
    public static int GetTargetStoryVersion()
    {
        return GetInt(TARGET_STORY_VERSION_KEY, DEFAULT_TARGET_STORY_VERSION);
    }

    /// <summary>
    /// Seconds before the random friends list is fetched again.
    /// </summary>
    public static int RandomFriendsReload()
    {
        return GetInt(RANDOM_FRIENDS_RELOAD_KEY, DEFAULT_RANDOM_FRIENDS_RELOAD);
    }

    #endregion

    #region addresses

    private static string ServiceURL()
    {
        string url = instance != null && !string.IsNullOrEmpty(instance.serviceURL) ? instance.serviceURL : DEFAULT_SERVICE_URL;
        return url.EndsWith("/", StringComparison.Ordinal) ? url : url + "/";
    }

    /// <summary>
    /// The API's path and query at the service address; null when no BundleManager or no address is set.
    /// </summary>
    public static string AtServiceAddress(string apiURL)
    {
        if (instance == null || string.IsNullOrEmpty(instance.serviceURL))
        {
            return null;
        }
        return instance.serviceURL.TrimEnd('/') + new Uri(apiURL).PathAndQuery;
    }

    public static string GetMaintenancUrl()
    {
        return ServiceURL() + "maintenance";
    }

    /// <summary>
    /// Followed by the save id.
    /// </summary>
    public static string PersonalFriendCodeURL()
    {
        return ServiceURL() + "personal_friend_code/";
    }

    /// <summary>
    /// Followed by the request parameters.
    /// </summary>
    public static string DynamicQuestDatabaseURL()
    {
        return ServiceURL() + "dynamic_quests?";
    }

    /// <summary>
    /// Followed by "version/story_config_language_version.json".
    /// </summary>
    public static string StoryDatabaseURL_S3()
    {
        return ServiceURL() + "story/";
    }

    #endregion
}
