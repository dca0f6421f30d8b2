using AdsStandIn;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The game's rewarded-ads facade. Each ad type is a placement of the ads SDK with its own reward,
/// daily limit and cooldown, set by the remote ad configs (SetAdConfig). Watches are counted per UTC
/// day and kept in PlayerPrefs. A finished ad runs the action registered with
/// SetActionAfterAdFinished, raises onSuccessGiftAdWatch and then runs the after-closed action; both
/// actions are used once and cleared.
/// </summary>
public class AdsController : MonoBehaviour
{
    public enum AdType
    {
        rewarded_ad_billboard,
        rewarded_ad_coins,
        rewarded_ad_obstacle,
        rewarded_ad_shop_coins,
        rewarded_ad_shop_diamonds,
        rewarded_ad_adGuy,
        rewarded_ad_daily_reward,
        rewarded_ad_next_wave
    }

    public delegate void OnAdSuccessLoad();

    public delegate void OnAdFailureLoad(Exception exception);

    public delegate void OnSuccessGiftAdWatch(AdType adType);

    /// <summary>
    /// One ad type's settings. A limit or cooldown of 0 means none.
    /// </summary>
    private class AdPointConfig
    {
        public int reward;

        public int dailyLimit;

        public int cooldownSeconds;
    }

    /// <summary>
    /// Set by the first Awake. A later copy destroys its own GameObject.
    /// </summary>
    public static AdsController instance;

    /// <summary>
    /// Raised with the ad type after every ad watched to the end, after the finished action.
    /// </summary>
    public static event OnSuccessGiftAdWatch onSuccessGiftAdWatch;

    private const string AD_POINT = "adPoint";

    private const string AD_REWARD = "adReward";

    private const string AD_DAILY_LIMIT = "adDailyLimit";

    private const string AD_COOLDOWN = "adCooldown";

    private const string WATCH_COUNT_KEY = "ADS_WATCH_COUNT_";

    private const string WATCH_DAY_KEY = "ADS_WATCH_DAY_";

    private const string LAST_WATCH_KEY = "ADS_LAST_WATCH_";

    /// <summary>
    /// Settings received from the ad configs, by type. Kept static because the configs can arrive
    /// in the loading scene before this controller exists.
    /// </summary>
    private static readonly Dictionary<AdType, AdPointConfig> configs = new Dictionary<AdType, AdPointConfig>();

    /// <summary>
    /// The ad types whose reward, limit and cooldown only an ad config sets (the ad guy's and the
    /// next wave's come with their own features' configs): one of these is not offered before its
    /// config came.
    /// </summary>
    private static readonly AdType[] typesSetByAdConfig =
    {
        AdType.rewarded_ad_billboard, AdType.rewarded_ad_coins, AdType.rewarded_ad_obstacle,
        AdType.rewarded_ad_shop_coins, AdType.rewarded_ad_shop_diamonds, AdType.rewarded_ad_daily_reward
    };

    private UnityAction actionAfterAdFinished;

    private UnityAction actionAfterClosed;

    private bool isShowing;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        foreach (AdType adType in Enum.GetValues(typeof(AdType)))
        {
            RewardedAds.Load(GetPlacement(adType), null);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Reads one ad config: adPoint names the ad type, adReward, adDailyLimit and adCooldown
    /// (seconds) are its settings. A key that is missing keeps the type's earlier value.
    /// </summary>
    public static void SetAdConfig(Dictionary<string, object> parameters)
    {
        if (parameters == null || !parameters.ContainsKey(AD_POINT) || parameters[AD_POINT] == null)
        {
            return;
        }
        AdType adType;
        if (!Enum.TryParse(parameters[AD_POINT].ToString(), out adType))
        {
            Debug.LogWarning("Ad config for an unknown ad point: " + parameters[AD_POINT]);
            return;
        }
        AdPointConfig config = GetConfig(adType);
        configs[adType] = config;
        config.reward = ReadInt(parameters, AD_REWARD, config.reward);
        config.dailyLimit = ReadInt(parameters, AD_DAILY_LIMIT, config.dailyLimit);
        config.cooldownSeconds = ReadInt(parameters, AD_COOLDOWN, config.cooldownSeconds);
        Debug.Log(string.Format("Ad config {0}: reward {1}, daily limit {2}, cooldown {3}s", adType, config.reward, config.dailyLimit, config.cooldownSeconds));
    }

    /// <summary>
    /// True when the SDK has an ad loaded for the type (and its ad config came, for a type set by
    /// one). When none is loaded and loadIfNotReady is set, a load is requested for a later check.
    /// </summary>
    public bool IsAdAvailable(AdType adType, bool loadIfNotReady = true)
    {
        if (Array.IndexOf(typesSetByAdConfig, adType) >= 0 && !configs.ContainsKey(adType))
        {
            return false;
        }
        string placement = GetPlacement(adType);
        if (RewardedAds.IsReady(placement))
        {
            return true;
        }
        if (loadIfNotReady)
        {
            RewardedAds.Load(placement, null);
        }
        return false;
    }

    /// <summary>
    /// An offer can be made when an ad is loaded, the daily limit is not reached and the cooldown
    /// since the last watch has passed.
    /// </summary>
    public bool IsAdOfferAvailable(AdType adType)
    {
        return IsAdAvailable(adType) && !IsAdOnDailyLimit(adType) && !IsOnCooldown(adType);
    }

    public bool IsAdOnDailyLimit(AdType adType)
    {
        int limit = GetConfig(adType).dailyLimit;
        return limit > 0 && GetWatchCountToday(adType) >= limit;
    }

    public int GetRewardAmount(AdType adType)
    {
        return GetConfig(adType).reward;
    }

    /// <summary>
    /// Unix seconds (UTC) from which the type can be watched again: the next UTC midnight when the
    /// daily limit is reached, the end of the cooldown while it runs, otherwise now.
    /// </summary>
    public long GetNextAdDate(AdType adType)
    {
        DateTime now = DateTime.UtcNow;
        if (IsAdOnDailyLimit(adType))
        {
            return ToUnix(now.Date.AddDays(1));
        }
        long nowUnix = ToUnix(now);
        long cooldownEnd = GetLastWatch(adType) + GetConfig(adType).cooldownSeconds;
        return Math.Max(nowUnix, cooldownEnd);
    }

    public void SetActionAfterAdFinished(UnityAction action)
    {
        actionAfterAdFinished = action;
    }

    public void SetActionAfterClosed(UnityAction action)
    {
        actionAfterClosed = action;
    }

    /// <summary>
    /// Shows an ad of the type. onSuccess runs once the ad starts; onFailure runs, with the reason,
    /// when no ad can be shown or the SDK reports a failure. Either may be null.
    /// </summary>
    public void ShowAd(AdType adType, OnAdSuccessLoad onSuccess, OnAdFailureLoad onFailure)
    {
        if (isShowing)
        {
            Fail(onFailure, new Exception("An ad is already showing; " + adType + " was not shown"));
            return;
        }
        if (IsAdOnDailyLimit(adType))
        {
            ClearActions();
            Fail(onFailure, new Exception("The daily limit of " + adType + " is reached"));
            return;
        }
        if (IsOnCooldown(adType))
        {
            ClearActions();
            Fail(onFailure, new Exception(adType + " is on cooldown"));
            return;
        }
        if (!IsAdAvailable(adType))
        {
            ClearActions();
            Fail(onFailure, new Exception("No ad is loaded for " + adType));
            return;
        }
        isShowing = true;
        if (onSuccess != null)
        {
            onSuccess();
        }
        RewardedAds.Show(GetPlacement(adType), delegate(ShowResult result)
        {
            OnAdResult(adType, result, onFailure);
        });
    }

    private void OnAdResult(AdType adType, ShowResult result, OnAdFailureLoad onFailure)
    {
        isShowing = false;
        UnityAction finished = actionAfterAdFinished;
        UnityAction closed = actionAfterClosed;
        ClearActions();
        ReportAdShow(adType, result);
        if (result == ShowResult.Finished)
        {
            RegisterWatch(adType);
            if (finished != null)
            {
                finished();
            }
            if (onSuccessGiftAdWatch != null)
            {
                onSuccessGiftAdWatch(adType);
            }
        }
        else if (result == ShowResult.Failed)
        {
            Fail(onFailure, new Exception("The ad " + adType + " failed to show"));
        }
        if (closed != null)
        {
            closed();
        }
        // The next ad of the type is loaded as soon as this one has closed.
        RewardedAds.Load(GetPlacement(adType), null);
    }

    private void ClearActions()
    {
        actionAfterAdFinished = null;
        actionAfterClosed = null;
    }

    private static void Fail(OnAdFailureLoad onFailure, Exception exception)
    {
        Debug.LogWarning(exception.Message);
        if (onFailure != null)
        {
            onFailure(exception);
        }
    }

    private void ReportAdShow(AdType adType, ShowResult result)
    {
        if (DeltaDNAController.instance == null)
        {
            return;
        }
        DeltaDNAController.instance.ReportEvent("adShow", new Dictionary<string, object>
        {
            { "adType", adType.ToString() },
            { "adStatus", result.ToString() },
            { "adWatchCountToday", GetWatchCountToday(adType) }
        });
    }

    private bool IsOnCooldown(AdType adType)
    {
        int cooldown = GetConfig(adType).cooldownSeconds;
        return cooldown > 0 && ToUnix(DateTime.UtcNow) < GetLastWatch(adType) + cooldown;
    }

    /// <summary>
    /// Counts a watch for today; the count starts again on a new UTC day.
    /// </summary>
    private void RegisterWatch(AdType adType)
    {
        int count = GetWatchCountToday(adType) + 1;
        PlayerPrefs.SetString(WATCH_DAY_KEY + adType, GetToday());
        PlayerPrefs.SetInt(WATCH_COUNT_KEY + adType, count);
        PlayerPrefs.SetString(LAST_WATCH_KEY + adType, ToUnix(DateTime.UtcNow).ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    private int GetWatchCountToday(AdType adType)
    {
        if (PlayerPrefs.GetString(WATCH_DAY_KEY + adType, string.Empty) != GetToday())
        {
            return 0;
        }
        return PlayerPrefs.GetInt(WATCH_COUNT_KEY + adType, 0);
    }

    private long GetLastWatch(AdType adType)
    {
        long result;
        if (long.TryParse(PlayerPrefs.GetString(LAST_WATCH_KEY + adType, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return 0L;
    }

    private static string GetToday()
    {
        return DateTime.UtcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    private static long ToUnix(DateTime utc)
    {
        return (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    private static string GetPlacement(AdType adType)
    {
        return adType.ToString();
    }

    /// <summary>
    /// The type's config; for a type no config came for, settings of none (not kept).
    /// </summary>
    private static AdPointConfig GetConfig(AdType adType)
    {
        AdPointConfig config;
        return configs.TryGetValue(adType, out config) ? config : new AdPointConfig();
    }

    private static int ReadInt(Dictionary<string, object> parameters, string key, int fallback)
    {
        object value;
        if (!parameters.TryGetValue(key, out value) || value == null)
        {
            return fallback;
        }
        double result;
        if (double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return (int)result;
        }
        Debug.LogWarning("Ad config value " + key + " is not a number: " + value);
        return fallback;
    }
}
