/*
 * Starts the DeltaDNA analytics SDK once per run and is the game's single bridge to it: recording
 * events and purchases, fetching remote configs, and showing engagement image messages. Awake
 * keeps one instance, hooks the launch-with-push events, then asks Unity for the advertising id;
 * that callback, or the fallback when the platform cannot supply one, calls StartSDK, which
 * schedules push registration and, in the main scene, the config download. RequestConfigs sends
 * one engagement per config decision point; GetConfig retries each one and counts results in
 * shared counters, which the CheckConfigSuccess coroutine watches before calling the caller back.
 * Other decision points end in HandleEngagementResponse, which either applies a config or prepares
 * an ImageMessage that is cached per key in allMessages and tracked while shown in activeMessages,
 * with a DeltaFade overlay shown and hidden as messages come and go.
 */
using Hospital;
using DeltaDNA;
using HSMiniJSON;
using MyBeautyFactory;
using SimpleUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class DeltaDNAController : MonoBehaviour
{
    public delegate void OnSuccessCallback();

    /// <summary>
    /// The exception is optional so a caller can report failure without a cause; CheckConfigSuccess
    /// passes the last exception stored by GetConfig.
    /// </summary>
    public delegate void OnFailureCallback(Exception exception = null);

    public delegate void OnFailure(Exception e);

    public delegate void OnImageMessageGet(ImageMessage imageMessage);

    /// <summary>
    /// Picks the colour AddLog wraps an entry in; Normal entries get no colour tag.
    /// </summary>
    public enum LogType
    {
        Success,
        Normal,
        Error
    }

    /// <summary>
    /// One queued economy record built by the ReportInGameItem overloads; itemName carries the
    /// resource, medicine or booster identity and itemType carries the EconomySource name.
    /// </summary>
    private struct PendingItem
    {
        public string itemName;

        public int itemAmount;

        public string itemType;

        public PendingItem(string itemName, int itemAmount, string itemType)
        {
            this.itemName = itemName;
            this.itemType = itemType;
            this.itemAmount = itemAmount;
        }
    }

    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject, so other code can
    /// reach the controller through this field.
    /// </summary>
    public static DeltaDNAController instance;

    /// <summary>
    /// When true, StartSDK uses the dev environment key and dev hash secret even in a non-debug
    /// player; a debug build picks them regardless of this flag.
    /// </summary>
    [SerializeField]
    private bool isDevBuild = true;

    /// <summary>
    /// May be left unassigned in the inspector; AddActiveMessage and RemoveActiveMessage look it up
    /// with FindObjectOfType on first use.
    /// </summary>
    [SerializeField]
    private DeltaFade deltaFade;

    private const string ENVIRONMENT_KEY_DEV = "YOUR_DEV_ENVIRONMENT_KEY";

    private const string ENVIRONMENT_KEY_LIVE = "YOUR_LIVE_ENVIRONMENT_KEY";

    private const string COLLECT_URL = "https://collect.analytics.example/collect/api";

    private const string ENGAGE_URL = "https://engage.analytics.example";

    public Text LogText;

    /// <summary>
    /// Messages currently tracked as shown, keyed by decision point name or dynamic key; entries
    /// stay until replaced or removed with removeFromDict, so visibility is judged by each
    /// message's GameObject being active.
    /// </summary>
    private Dictionary<string, ImageMessage> activeMessages;

    /// <summary>
    /// Every ImageMessage created so far, per key, so a later engagement for the same key reuses
    /// the existing message instead of building another from the response.
    /// </summary>
    private Dictionary<string, ImageMessage> allMessages;

    /// <summary>
    /// Per key counter bumped each time a message is prepared; resource handlers compare against it
    /// so only the newest preparation reacts.
    /// </summary>
    private Dictionary<string, int> messageHandlerVersions;

    /// <summary>
    /// Filled from the advertising id, or in the editor from CognitoEntry.testCognito, before being
    /// handed to StartSDK.
    /// </summary>
    private string userId = string.Empty;

    /// <summary>
    /// Status strings for push registration and launch-with-push, overwritten by the SDK callbacks
    /// in RegisterForPushNotifications and SubscribeOpenedWithPush.
    /// </summary>
    public static string pushReceiveLog = "notset";

    public static string pushOpenedLog = "notset";

    /// <summary>
    /// Set only when the advertising id request returns no error and a non-empty id;
    /// isAdvertisingId marks that this happened.
    /// </summary>
    public static string ADVERTISING_ID = string.Empty;

    public static bool isAdvertisingId;

    public static bool check;

    /// <summary>
    /// Holds the raw advertising id callback result (id, tracking flag and error) as one string.
    /// </summary>
    public static string log = string.Empty;

    private float pendingItemsFrequency = 60f;

    /// <summary>
    /// Every ReportInGameItem overload adds to one of these two lists: Earn goes to
    /// pendingItemsEarn and any other action to pendingItemsSpend.
    /// </summary>
    private List<PendingItem> pendingItemsEarn;

    private List<PendingItem> pendingItemsSpend;

    /// <summary>
    /// Both counters are shared by all GetConfig calls of one RequestConfigs run and reset by it;
    /// CheckConfigSuccess reads them each frame.
    /// </summary>
    private int onSuccessCounter;

    private int onFailureCounter;

    /// <summary>
    /// Overwritten by each decision point that runs out of retries, so onFailure receives the
    /// exception from the last one to give up.
    /// </summary>
    private Exception failureException;

    /// <summary>
    /// Retry count per config decision point; its key count is also the number of successes
    /// CheckConfigSuccess waits for.
    /// </summary>
    private Dictionary<DecisionPoint, int> retryDict;

    /// <summary>
    /// Retries allowed after the first request, so each config decision point is requested at most
    /// three times.
    /// </summary>
    private int maxRetries = 2;

    /// <summary>
    /// Zero before the first RequestConfigs call, 25 after it, since that method adds 25 decision
    /// points.
    /// </summary>
    public int configsCount
    {
        get
        {
            return (retryDict != null) ? retryDict.Count : 0;
        }
    }

    /// <summary>
    /// Collections are created before SubscribeOpenedWithPush and Initialize because the SDK and
    /// message callbacks use them later; a duplicate instance returns before touching any shared
    /// state.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        instance = this;
        pendingItemsEarn = new List<PendingItem>();
        pendingItemsSpend = new List<PendingItem>();
        activeMessages = new Dictionary<string, ImageMessage>();
        allMessages = new Dictionary<string, ImageMessage>();
        messageHandlerVersions = new Dictionary<string, int>();
        SubscribeOpenedWithPush();
        Initialize();
    }

    /// <summary>
    /// RequestAdvertisingIdentifierAsync returns false when the platform cannot supply the id; then
    /// the callback never runs and the if block starts the SDK directly, otherwise StartSDK is
    /// called from inside the callback.
    /// </summary>
    private void Initialize()
    {
        if (!Application.RequestAdvertisingIdentifierAsync(delegate (string advertisingId, bool trackingEnabled, string error)
        {
            log = "advertisingId " + advertisingId + " " + trackingEnabled + " " + error;
            // A failed request or empty id leaves userId unchanged, so StartSDK receives an empty
            // string and starts without a user id.
            if (string.IsNullOrEmpty(error) && advertisingId.Length > 0)
            {
                userId = advertisingId;
                ADVERTISING_ID = advertisingId;
                isAdvertisingId = true;
            }
            // In the editor the test id from CognitoEntry replaces whatever the advertising
            // callback set, so editor sessions always use that test user.
            if (Application.isEditor)
            {
                userId = CognitoEntry.Instance.testCognito;
            }
            StartSDK(userId);
        }))
        {
            // Fallback path: in the editor a CognitoEntry in the scene supplies the test id;
            // anywhere else the SDK starts with no user id. check marks that this fallback ran.
            if (Application.isEditor && UnityEngine.Object.FindObjectOfType<CognitoEntry>() != null)
            {
                userId = UnityEngine.Object.FindObjectOfType<CognitoEntry>().testCognito;
                StartSDK(userId);
            }
            else
            {
                StartSDK(string.Empty);
            }
            check = true;
        }
    }

    /// <summary>
    /// Settings (logging level, client version, 60-second session timeout, hash secret) are applied
    /// before StartSDK so the first session uses them. The dev or live environment key and secret
    /// are both chosen by the same isDevBuild or debug-build test.
    /// </summary>
    private void StartSDK(string userId)
	{
		Singleton<DDNA>.Instance.SetLoggingLevel(DeltaDNA.Logger.Level.DEBUG);
		Singleton<DDNA>.Instance.ClientVersion = Application.version;
		Singleton<DDNA>.Instance.Settings.SessionTimeoutSeconds = 60;
        if (isDevBuild || Debug.isDebugBuild)
        {
            Singleton<DDNA>.Instance.HashSecret = "YOUR_DEV_HASH_SECRET";
        }
        else
        {
            Singleton<DDNA>.Instance.HashSecret = "YOUR_LIVE_HASH_SECRET";
        }
        // A non-empty id other than the all-zero identifier is passed to the SDK; otherwise the
        // overload without a user id is used.
        if (!string.IsNullOrEmpty(userId) && userId != "00000000-0000-0000-0000-000000000000")
        {
            if (isDevBuild || Debug.isDebugBuild)
            {
                Singleton<DDNA>.Instance.StartSDK(ENVIRONMENT_KEY_DEV, COLLECT_URL, ENGAGE_URL, userId);
            }
            else
            {
                Singleton<DDNA>.Instance.StartSDK(ENVIRONMENT_KEY_LIVE, COLLECT_URL, ENGAGE_URL, userId);
            }
        }
        else if (isDevBuild || Debug.isDebugBuild)
        {
            Singleton<DDNA>.Instance.StartSDK(ENVIRONMENT_KEY_DEV, COLLECT_URL, ENGAGE_URL);
        }
        else
        {
            Singleton<DDNA>.Instance.StartSDK(ENVIRONMENT_KEY_LIVE, COLLECT_URL, ENGAGE_URL);
        }
        // Config download normally starts from another scene; if the SDK starts while MainScene is
        // already active, configs are requested here with no callbacks.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainScene")
        {
            Debug.LogError("Requesting delta configs on main scene, because LoadingScene was not runnig before");
            RequestConfigs(null, null);
        }
        // Invoke looks the method up by name string, so renaming RegisterForPushNotifications
        // without changing this string stops push registration silently.
        Invoke("RegisterForPushNotifications", 1f);
    }

    /// <summary>
    /// Runs in Awake before StartSDK so a launch caused by tapping a notification is caught; both
    /// platforms only log and store the payload in pushOpenedLog.
    /// </summary>
    private void SubscribeOpenedWithPush()
    {
        Singleton<DDNA>.Instance.IosNotifications.OnDidLaunchWithPushNotification += delegate(string n)
        {
            Debug.LogWarning("Launched with an iOS push notification: " + n);
            pushOpenedLog = "OnDidLaunchWithPushNotification iOS: " + n;
        };
        Singleton<DDNA>.Instance.AndroidNotifications.OnDidLaunchWithPushNotification += delegate(string n)
        {
            Debug.LogWarning("Launched with an Android push notification: " + n);
            pushOpenedLog = "OnDidLaunchWithPushNotification Android: " + n;
        };
    }

    /// <summary>
    /// Rebuilds retryDict and zeroes both counters, then fires all 25 requests at once and starts
    /// the watcher. CampaignController is reset only when BundleManager already holds a config.
    /// </summary>
    public void RequestConfigs(OnSuccessCallback onSuccess, OnFailureCallback onFailure)
    {
        if (BundleManager.Instance != null && BundleManager.Instance.config != null)
        {
            CampaignController.Instance.ResetCampaignController();
        }
        // retryDict must hold every decision point requested below before the watcher starts,
        // since configsCount, the success target, is read from its size.
        retryDict = new Dictionary<DecisionPoint, int>();
        retryDict.Add(DecisionPoint.ad_billboard_config, 0);
        retryDict.Add(DecisionPoint.ad_coins_config, 0);
        retryDict.Add(DecisionPoint.ad_bubbleboy_config, 0);
        retryDict.Add(DecisionPoint.ad_dailyquest_config, 0);
        retryDict.Add(DecisionPoint.ad_obstacle_config, 0);
        retryDict.Add(DecisionPoint.ad_double_daily_reward_config, 0);
        retryDict.Add(DecisionPoint.iap_shop_sections_order, 0);
        retryDict.Add(DecisionPoint.gift_config, 0);
        retryDict.Add(DecisionPoint.small_talk_config, 0);
        retryDict.Add(DecisionPoint.treatment_room_config, 0);
        retryDict.Add(DecisionPoint.tip_config, 0);
        retryDict.Add(DecisionPoint.new_save_config, 0);
        retryDict.Add(DecisionPoint.badge_config, 0);
        retryDict.Add(DecisionPoint.clients_wave_config, 0);
        retryDict.Add(DecisionPoint.fakePatientSpawner, 0);
        retryDict.Add(DecisionPoint.iap_shop_coins_ad, 0);
        retryDict.Add(DecisionPoint.iap_shop_diamonds_ad, 0);
        retryDict.Add(DecisionPoint.ad_guy_offer_config, 0);
        retryDict.Add(DecisionPoint.miscConfig, 0);
        retryDict.Add(DecisionPoint.offers_carousel, 0);
        retryDict.Add(DecisionPoint.wave_reward_config, 0);
        retryDict.Add(DecisionPoint.premium_huts_config, 0);
        retryDict.Add(DecisionPoint.iap_shop_config, 0);
        retryDict.Add(DecisionPoint.loading_scene_config, 0);
        retryDict.Add(DecisionPoint.locked_features_config, 0);
        onSuccessCounter = 0;
        onFailureCounter = 0;
        GetConfig(DecisionPoint.ad_billboard_config);
        GetConfig(DecisionPoint.ad_coins_config);
        GetConfig(DecisionPoint.ad_bubbleboy_config);
        GetConfig(DecisionPoint.ad_dailyquest_config);
        GetConfig(DecisionPoint.ad_obstacle_config);
        GetConfig(DecisionPoint.ad_double_daily_reward_config);
        GetConfig(DecisionPoint.iap_shop_sections_order);
        GetConfig(DecisionPoint.gift_config);
        GetConfig(DecisionPoint.small_talk_config);
        GetConfig(DecisionPoint.treatment_room_config);
        GetConfig(DecisionPoint.tip_config);
        GetConfig(DecisionPoint.new_save_config);
        GetConfig(DecisionPoint.badge_config);
        GetConfig(DecisionPoint.clients_wave_config);
        GetConfig(DecisionPoint.fakePatientSpawner);
        GetConfig(DecisionPoint.miscConfig);
        GetConfig(DecisionPoint.iap_shop_coins_ad);
        GetConfig(DecisionPoint.iap_shop_diamonds_ad);
        GetConfig(DecisionPoint.ad_guy_offer_config);
        GetConfig(DecisionPoint.offers_carousel);
        GetConfig(DecisionPoint.wave_reward_config);
        GetConfig(DecisionPoint.premium_huts_config);
        GetConfig(DecisionPoint.iap_shop_config);
        GetConfig(DecisionPoint.loading_scene_config);
        GetConfig(DecisionPoint.locked_features_config);
        // The responses arrive later through the SDK callbacks; this coroutine is what turns the
        // 25 separate outcomes into one onSuccess or onFailure call.
        StartCoroutine(CheckConfigSuccess(onSuccess, onFailure));
    }

    /// <summary>
    /// Checks once per frame and stops at the first decision point that exhausts its retries, even
    /// while others are still pending. Either callback may be null, in which case the coroutine
    /// ends without calling anything.
    /// </summary>
    private IEnumerator CheckConfigSuccess(OnSuccessCallback onSuccess, OnFailureCallback onFailure)
    {
        while (onSuccessCounter < configsCount && onFailureCounter == 0)
        {
            yield return null;
        }
        if (onFailureCounter > 0 && onFailure != null)
        {
            onFailure(failureException);
        }
        else if (onSuccessCounter >= configsCount && onSuccess != null)
        {
            onSuccess();
        }
    }

    /// <summary>
    /// Success handles the parameters then increments onSuccessCounter. On failure the request is
    /// re-sent while the count in retryDict is below maxRetries: counts 0 and 1 retry, so the third
    /// failure of the same point increments onFailureCounter and stores its exception.
    /// </summary>
    public void GetConfig(DecisionPoint decisionPoint)
    {
        // The engagement name is the enum member's name, so a DecisionPoint member must match the
        // decision point name configured on the server.
        Engagement engagement = new Engagement(decisionPoint.ToString());
        Singleton<DDNA>.Instance.RequestEngagement(engagement, delegate(Engagement response)
        {
            HandleConfigResponse(response, decisionPoint);
            onSuccessCounter++;
        }, delegate(Exception exception)
        {
            Debug.Log("Engage reported an error: " + exception.Message + " default (hardcoded) config for " + decisionPoint.ToString() + " will be used");
            if (retryDict[decisionPoint] < maxRetries)
            {
                GetConfig(decisionPoint);
                retryDict[decisionPoint]++;
            }
            else
            {
                onFailureCounter++;
                failureException = exception;
            }
        });
    }

    /// <summary>
    /// Response JSON is parsed with HSMiniJSON and only its parameters object is used. A response
    /// without parameters is logged and skipped, yet GetConfig still counts it as a success.
    /// </summary>
    private void HandleConfigResponse(Engagement response, DecisionPoint decisionPoint)
    {
        Debug.Log("Config response: " + DeltaDNA.MiniJSON.Json.Serialize(response));
        Dictionary<string, object> dictionary = Json.Deserialize(response.Raw) as Dictionary<string, object>;
        Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
        if (!dictionary.ContainsKey("parameters"))
        {
            Debug.LogError("Could not find config or parameters for delta config decision point: " + decisionPoint);
            return;
        }
        dictionary2 = dictionary["parameters"] as Dictionary<string, object>;
        // Any config carrying an adPoint key goes to AdsController, whichever decision point it
        // came from; the ad_* points and the iap_shop_*_ad points have no case below, so this is
        // their only handling.
        if (dictionary2.ContainsKey("adPoint"))
        {
            AdsController.SetAdConfig(dictionary2);
        }
        switch (decisionPoint)
        {
            case DecisionPoint.iap_shop_sections_order:
                IAPShopConfig.InitializeSections(dictionary2);
                break;
            case DecisionPoint.gift_config:
                GiftConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.small_talk_config:
                SmallTalkConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.treatment_room_config:
                TreatmentRoomConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.tip_config:
                TipConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.new_save_config:
                NewSaveConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.badge_config:
                BadgeConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.clients_wave_config:
                ClientWavesConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.fakePatientSpawner:
                FakePatientSpawnerConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.miscConfig:
                MiscConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.ad_guy_offer_config:
                AdGuyOfferConfig.Initialize(dictionary2);
                break;
            case DecisionPoint.offers_carousel:
                TimeOffersCampaigns.InitializeTrees(dictionary2);
                break;
            // The same parameters object feeds six config classes; each one reads its own keys
            // from it.
            case DecisionPoint.premium_huts_config:
                RelaxHutTimersConfig.Initialize(dictionary2);
                RelaxHutGiftConfig.Initialize(dictionary2);
                BeautyPackConfig.Initialize(dictionary2);
                ClientWaveRewardConfig.Initialize(dictionary2);
                ConciergeConfig.Initialize(dictionary2);
                LevelUpConfig.Initialize(dictionary2);
                break;
            // iap_shop_config fills both package lists, while iap_shop_sections_order above sets
            // only the section order of the same IAPShopConfig.
            case DecisionPoint.iap_shop_config:
                IAPShopConfig.InitializeCoinsPackages(dictionary2);
                IAPShopConfig.InitializeDimondsPackages(dictionary2);
                break;
            case DecisionPoint.loading_scene_config:
                BundleManager.loadingSceneConfig.SetUp(dictionary2);
                break;
            case DecisionPoint.locked_features_config:
                LockedFeaturesConfig.Initialize(dictionary2);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reschedules itself every second until the SDK reports HasStarted, then attaches the iOS and
    /// Android handlers and registers with both; success and failure are forwarded to
    /// NotificationCenter and the Android outcomes also land in pushReceiveLog.
    /// </summary>
    public void RegisterForPushNotifications()
    {
        if (!Singleton<DDNA>.Instance.HasStarted)
        {
            Invoke("RegisterForPushNotifications", 1f);
        }
        else
        {
            Debug.LogWarning("RegisterForPushNotifications after start sdk " + Singleton<DDNA>.Instance.UserID);
            pushReceiveLog = "register";
            Singleton<DDNA>.Instance.IosNotifications.OnDidRegisterForPushNotifications += delegate
            {
                NotificationCenter.Instance.SuccessRegisterToNotifications.Invoke(new BaseNotificationEventArgs(null));
            };
            Singleton<DDNA>.Instance.IosNotifications.OnDidReceivePushNotification += delegate
            {
            };
            Singleton<DDNA>.Instance.IosNotifications.OnDidFailToRegisterForPushNotifications += delegate(string n)
            {
                Debug.LogWarning("Failed getting an IOS registration token: " + n);
                NotificationCenter.Instance.FailureRegisterToNotifications.Invoke(new BaseNotificationEventArgs(null));
            };
            Singleton<DDNA>.Instance.IosNotifications.RegisterForPushNotifications();
            Singleton<DDNA>.Instance.AndroidNotifications.OnDidRegisterForPushNotifications += delegate(string n)
            {
                Debug.LogWarning("Got an Android registration token: " + n);
                pushReceiveLog = "Success: " + n;
                NotificationCenter.Instance.SuccessRegisterToNotifications.Invoke(new BaseNotificationEventArgs(null));
            };
            Singleton<DDNA>.Instance.AndroidNotifications.OnDidFailToRegisterForPushNotifications += delegate(string n)
            {
                Debug.LogWarning("Failed getting an Android registration token: " + n);
                pushReceiveLog = "Failed: " + n;
                NotificationCenter.Instance.FailureRegisterToNotifications.Invoke(new BaseNotificationEventArgs(null));
            };
            Singleton<DDNA>.Instance.AndroidNotifications.OnDidReceivePushNotification += delegate(string n)
            {
                Debug.LogWarning("Got an Android push notification: " + n);
            };
            // Passes false so Android notifications are not shown as an alert while the game is in
            // the foreground.
            Singleton<DDNA>.Instance.AndroidNotifications.RegisterForPushNotifications(showAlertWhileForeground: false);
        }
    }

    /// <summary>
    /// Nothing is sent to the SDK here; the record only joins a pending list. The resource enum
    /// name becomes itemName and the source enum name becomes itemType.
    /// </summary>
    public void ReportInGameItem(EconomyAction actionType, ResourceType resourceType, EconomySource source, int itemAmount)
    {
        if (actionType == EconomyAction.Earn)
        {
            pendingItemsEarn.Add(new PendingItem(resourceType.ToString(), itemAmount, source.ToString()));
        }
        else
        {
            pendingItemsSpend.Add(new PendingItem(resourceType.ToString(), itemAmount, source.ToString()));
        }
    }

    /// <summary>
    /// Medicine items are named Medicine, the medicine type and the index joined by asterisks; with
    /// the defaults the name is Medicine*BaseElixir*-1.
    /// </summary>
    public void ReportInGameItem(EconomyAction actionType, EconomySource source, int itemAmount, MedicineType medType = MedicineType.BaseElixir, int medIndex = -1)
    {
        if (actionType == EconomyAction.Earn)
        {
            pendingItemsEarn.Add(new PendingItem(string.Format("Medicine*{0}*{1}", medType.ToString(), medIndex), itemAmount, source.ToString()));
        }
        else
        {
            pendingItemsSpend.Add(new PendingItem(string.Format("Medicine*{0}*{1}", medType.ToString(), medIndex), itemAmount, source.ToString()));
        }
    }

    /// <summary>
    /// Booster items are named Booster*&lt;id&gt;, so booster 5 becomes Booster*5.
    /// </summary>
    public void ReportInGameItem(EconomyAction actionType, EconomySource source, int itemAmount, int boosterId)
    {
        if (actionType == EconomyAction.Earn)
        {
            pendingItemsEarn.Add(new PendingItem("Booster*" + boosterId, itemAmount, source.ToString()));
        }
        else
        {
            pendingItemsSpend.Add(new PendingItem("Booster*" + boosterId, itemAmount, source.ToString()));
        }
    }

    /// <summary>
    /// PURCHASE and any unlisted result build the same event, with real currency from the store
    /// price, product id, GOOGLE as server, and receipt data and signature from IAPReceiptHelper.
    /// FRAUD and CANCEL send only the product id with empty spent and received products.
    /// </summary>
    public void ReportTransactionIAP(IAPResult result, UnityEngine.Purchasing.Product product)
    {
        Transaction gameEvent;
        switch (result)
        {
            case IAPResult.PURCHASE:
                gameEvent = new Transaction(EconomySource.IAP.ToString(), result.ToString(), new DeltaDNA.Product(), new DeltaDNA.Product().SetRealCurrency(product.metadata.isoCurrencyCode, DeltaDNA.Product<DeltaDNA.Product>.ConvertCurrency(product.metadata.isoCurrencyCode, product.metadata.localizedPrice))).SetProductId(product.definition.id).SetServer("GOOGLE").SetReceiptSignature(IAPReceiptHelper.GetSignatureFromReceipt(product.receipt))
                    .SetReceipt(IAPReceiptHelper.GetPurchaseDataFromReceipt(product.receipt));
                break;
            case IAPResult.FRAUD:
                gameEvent = new Transaction(EconomySource.IAP.ToString(), result.ToString(), new DeltaDNA.Product(), new DeltaDNA.Product()).SetProductId(product.definition.id);
                break;
            case IAPResult.CANCEL:
                gameEvent = new Transaction(EconomySource.IAP.ToString(), result.ToString(), new DeltaDNA.Product(), new DeltaDNA.Product()).SetProductId(product.definition.id);
                break;
            default:
                gameEvent = new Transaction(EconomySource.IAP.ToString(), result.ToString(), new DeltaDNA.Product(), new DeltaDNA.Product().SetRealCurrency(product.metadata.isoCurrencyCode, DeltaDNA.Product<DeltaDNA.Product>.ConvertCurrency(product.metadata.isoCurrencyCode, product.metadata.localizedPrice))).SetProductId(product.definition.id).SetServer("GOOGLE").SetReceiptSignature(IAPReceiptHelper.GetSignatureFromReceipt(product.receipt))
                    .SetReceipt(IAPReceiptHelper.GetPurchaseDataFromReceipt(product.receipt));
                break;
        }
        // Goes through the Transaction overload, which also forces an upload so purchase results
        // are sent without waiting for the SDK's own upload.
        ReportEvent(gameEvent);
    }

    /// <summary>
    /// General parameters from AnalyticsGeneralParameters are added to every event, and the event
    /// is recorded without forcing an upload.
    /// </summary>
    public void ReportEvent(string eventName)
    {
        GameEvent gameEvent = new GameEvent(eventName);
        AnalyticsGeneralParameters.AddGeneralParameters(gameEvent);
        Singleton<DDNA>.Instance.RecordEvent<GameEvent>(gameEvent);
    }

    /// <summary>
    /// Caller parameters are added before the general ones; a null par throws on the foreach.
    /// </summary>
    public void ReportEvent(string eventName, Dictionary<string, object> par)
    {
        GameEvent gameEvent = new GameEvent(eventName);
        foreach (KeyValuePair<string, object> item in par)
        {
            gameEvent.AddParam(item.Key, item.Value);
        }
        AnalyticsGeneralParameters.AddGeneralParameters(gameEvent);
        Singleton<DDNA>.Instance.RecordEvent<GameEvent>(gameEvent);
    }

    /// <summary>
    /// Unlike the GameEvent overloads, this one calls Upload straight after recording.
    /// </summary>
    private void ReportEvent(Transaction gameEvent)
    {
        AnalyticsGeneralParameters.AddGeneralParameters(gameEvent);
        Singleton<DDNA>.Instance.RecordEvent<Transaction>(gameEvent);
        Singleton<DDNA>.Instance.Upload();
    }

    /// <summary>
    /// Sends speedUp only for sources whose enum name starts with SpeedUp, plus PharmacyRefresh;
    /// every other source is ignored.
    /// </summary>
    public void ReportSpeedUp(EconomySource source)
    {
        if (source.ToString().StartsWith("SpeedUp") || source == EconomySource.PharmacyRefresh)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("speedupType", source.ToString());
            ReportEvent(DeltaDNAEvent.speedUp.ToString(), dictionary);
        }
    }

    /// <summary>
    /// Reports the room's Tag as buildingTag under the treatment event.
    /// </summary>
    public void ReportTreatmentCompleated(DiagnosticRoom room)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("buildingTag", room.Tag);
        ReportEvent(DeltaDNAEvent.treatment.ToString(), dictionary);
    }

    /// <summary>
    /// pricePerUnit is order.pricePerUnit divided by order.amount in float, so 30 and 10 give 3.0;
    /// float division makes an amount of 0 yield infinity or NaN rather than throw. minPrice is
    /// always 1, and max and default prices come from ResourcesHolder for the medicine.
    /// </summary>
    public void ReportOfferCreated(PharmacyOrder order)
    {
        Dictionary<string, object> par = new Dictionary<string, object>
            {
                {
                    "itemName",
                    ResourcesHolder.Get().GetMedicineInfos(order.medicine).name.ToString()
                },
                {
                    "itemAmount",
                    order.amount
                },
                {
                    "currentPrice",
                    order.pricePerUnit
                },
                {
                    "pricePerUnit",
                    (float)order.pricePerUnit / (float)order.amount
                },
                {
                    "maxPrice",
                    ResourcesHolder.Get().GetMaxPriceForCure(order.medicine)
                },
                {
                    "minPrice",
                    1
                },
                {
                    "defPrice",
                    ResourcesHolder.Get().GetDefaultPriceForCure(order.medicine)
                }
            };
        ReportEvent(DeltaDNAEvent.pharmacySell.ToString(), par);
    }

    /// <summary>
    /// Same parameters as ReportOfferCreated plus targetPlayerId from the order, sent as
    /// pharmacyBuy.
    /// </summary>
    public void ReportOfferBought(PharmacyOrder order)
    {
        Dictionary<string, object> par = new Dictionary<string, object>
            {
                {
                    "itemName",
                    ResourcesHolder.Get().GetMedicineInfos(order.medicine).name.ToString()
                },
                {
                    "itemAmount",
                    order.amount
                },
                {
                    "currentPrice",
                    order.pricePerUnit
                },
                {
                    "pricePerUnit",
                    (float)order.pricePerUnit / (float)order.amount
                },
                {
                    "maxPrice",
                    ResourcesHolder.Get().GetMaxPriceForCure(order.medicine)
                },
                {
                    "minPrice",
                    1
                },
                {
                    "defPrice",
                    ResourcesHolder.Get().GetDefaultPriceForCure(order.medicine)
                },
                {
                    "targetPlayerId",
                    order.UserID
                }
            };
        ReportEvent(DeltaDNAEvent.pharmacyBuy.ToString(), par);
    }

    /// <summary>
    /// The string name is both the engagement name and the cache key; the response goes to
    /// HandleEngagementResponse as DecisionPoint.image, so the message is handed to
    /// onImageMessageGet after its resources load instead of being shown.
    /// </summary>
    public void ReportImageDecisionPoint(string decisionPoint, OnImageMessageGet onImageMessageGet, OnFailure onFailure)
    {
        Engagement engagement = new Engagement(decisionPoint);
        AnalyticsGeneralParameters.AddGeneralParameters(engagement);
        Singleton<DDNA>.Instance.RequestEngagement(engagement, delegate(Engagement response)
        {
            HandleEngagementResponse(response, DecisionPoint.image, decisionPoint, onImageMessageGet);
        }, delegate(Exception exception)
        {
            if (onFailure != null)
			{
				onFailure.Invoke(exception);
			}
        });
    }

    /// <summary>
    /// Routed as timed_offers_carousel_local with the string as cache key; onImageMessageCreated
    /// receives the message, or null when none is returned, and fetchResourcesImmediately decides
    /// whether its resources are requested now.
    /// </summary>
    public void ReportDecisionPoint(string decisionPoint, OnImageMessageGet onImageMessageCreated, OnFailure onFailure, bool fetchResourcesImmediately)
    {
        Engagement engagement = new Engagement(decisionPoint);
        AnalyticsGeneralParameters.AddGeneralParameters(engagement);
        Singleton<DDNA>.Instance.RequestEngagement(engagement, delegate(Engagement response)
        {
            HandleEngagementResponse(response, DecisionPoint.timed_offers_carousel_local, decisionPoint, null, onImageMessageCreated, fetchResourcesImmediately);
        }, delegate (Exception exception)
        {
            if (onFailure != null)
			{
                onFailure(exception);
            }
        });
    }

    /// <summary>
    /// Extra parameters are added after the general ones, so a matching key from additionalParams
    /// goes in second; iap_shop_open also gets the current popup count as openCount.
    /// </summary>
    public void ReportDecisionPoint(DecisionPoint decisionPoint, Dictionary<string, object> additionalParams = null)
    {
        Engagement engagement = new Engagement(decisionPoint.ToString());
        AnalyticsGeneralParameters.AddGeneralParameters(engagement);
        if (additionalParams != null)
        {
            foreach (KeyValuePair<string, object> additionalParam in additionalParams)
            {
                engagement.AddParam(additionalParam.Key, additionalParam.Value);
            }
        }
        if (decisionPoint == DecisionPoint.iap_shop_open)
        {
            engagement.AddParam("openCount", AnalyticsController.IapPopUpCounter);
        }
        Singleton<DDNA>.Instance.RequestEngagement(engagement, delegate(Engagement response)
        {
            HandleEngagementResponse(response, decisionPoint);
        }, delegate(Exception exception)
        {
            // cancer_day and loot_box_open disable the game event button and open a panel while
            // waiting, so a failed request re-enables the button and returns to the default panel,
            // as HandleEngagementResponse does when no message comes back.
            if (decisionPoint == DecisionPoint.cancer_day || decisionPoint == DecisionPoint.loot_box_open)
            {
                UIController.get.gameEventButton.enabled = true;
                UIManager.onClosePanel(UiPanel.Default);
            }
            Debug.Log("Engage reported an error: " + exception.Message);
        });
    }

    /// <summary>
    /// Config-style points (calendar, loot box, carousel) are applied and then the method returns.
    /// Every other point is treated as an image message, keyed by its name or by the dynamic key
    /// for local carousel offers and image decision points.
    /// </summary>
    private void HandleEngagementResponse(Engagement response, DecisionPoint decisionPoint, string dynamicDecisonPoint = null, OnImageMessageGet onImageMessageGet = null, OnImageMessageGet OnImageMessageCreated = null, bool fetchResourcesImmediately = true)
    {
        Debug.Log(DeltaDNA.MiniJSON.Json.Serialize(response));
        if (decisionPoint == DecisionPoint.calendar_config)
        {
            // With parameters the remote calendar is applied; otherwise the fallback data is used,
            // and only when it has entries. OnConfigSynced is called with true in both cases and
            // not at all when neither source has data.
            Dictionary<string, object> dictionary = Json.Deserialize(response.Raw) as Dictionary<string, object>;
            if (dictionary != null && dictionary.ContainsKey("parameters"))
            {
                Dictionary<string, object> data = dictionary["parameters"] as Dictionary<string, object>;
                CalendarConfig.Initialize(data);
                CalendarController.Instance.OnConfigSynced(configDownloaded: true);
            }
            else
            {
                // No remote calendar: the bundled one is used.
                Dictionary<string, object> fallback = CalendarConfig.GetFallbackData();
                if (fallback.Count > 0)
                {
                    CalendarConfig.Initialize(fallback);
                    CalendarController.Instance.OnConfigSynced(configDownloaded: true);
                }
            }
            return;
        }
        if (decisionPoint == DecisionPoint.loot_box_config)
        {
            Dictionary<string, object> dictionary2 = Json.Deserialize(response.Raw) as Dictionary<string, object>;
            // Both parameters and eventParams must exist, and eventParams must hold
            // responseEngagementID, or the response is ignored; the id and parameters go to the
            // loot box manager.
            if (dictionary2 != null && dictionary2.ContainsKey("parameters") && dictionary2.ContainsKey("eventParams"))
            {
                Dictionary<string, object> dictionary3 = dictionary2["parameters"] as Dictionary<string, object>;
                Dictionary<string, object> dictionary4 = dictionary2["eventParams"] as Dictionary<string, object>;
                if (dictionary4 != null && dictionary4.ContainsKey("responseEngagementID"))
                {
                    ReferenceHolder.Get().lootBoxManager.HandleDeltaResponse(dictionary4["responseEngagementID"].ToString(), dictionary3);
                }
            }
            return;
        }
        // offers_carousel reaching this method carries metadata for SellOffsSynchronizer; the same
        // point fetched through GetConfig goes to TimeOffersCampaigns instead.
        if (decisionPoint == DecisionPoint.offers_carousel)
        {
            Dictionary<string, object> dictionary5 = Json.Deserialize(response.Raw) as Dictionary<string, object>;
            if (dictionary5 != null && dictionary5.ContainsKey("parameters"))
            {
                Dictionary<string, object> parameters = dictionary5["parameters"] as Dictionary<string, object>;
                SellOffsSynchronizer.Instance.OnMetadataConfigSynced(parameters);
            }
            return;
        }
        string decisionPointKey = decisionPoint.ToString();
        // Local carousel offers and image points share one enum value each, so the caller's string
        // key keeps their messages apart in the caches.
        if (decisionPoint == DecisionPoint.timed_offers_carousel_local || decisionPoint == DecisionPoint.image)
        {
            decisionPointKey = dynamicDecisonPoint;
        }
        // A message already tracked for this key is not rebuilt: its resource handlers are raised
        // again when fetchResourcesImmediately is set, and the creation callback gets the existing
        // message.
        if (activeMessages.ContainsKey(decisionPointKey))
        {
            if (fetchResourcesImmediately)
            {
                activeMessages[decisionPointKey].InvokeOnDidReceiveResources();
            }
            if (OnImageMessageCreated != null)
            {
                OnImageMessageCreated(activeMessages[decisionPointKey]);
            }
        }
        else
        {
            ImageMessage imageMessage;
            // A cached message from allMessages is reused even though this response may differ;
            // only when the key is new is a message built from the response, and a null result is
            // not cached.
            if (allMessages.ContainsKey(decisionPointKey))
            {
                Debug.Log("Reusing " + decisionPointKey);
                imageMessage = allMessages[decisionPointKey];
            }
            else
            {
                Debug.Log("Creating " + decisionPointKey);
                imageMessage = ImageMessage.Create(response);
                if (imageMessage != null)
                {
                    allMessages[decisionPointKey] = imageMessage;
                }
            }
            if (imageMessage != null)
            {
                Debug.Log("Engage returned a valid image message.");
                // Only the handlers from the latest preparation of this key act.
                int handlerVersion;
                // TryGetValue leaves handlerVersion at 0 for a new key, so the first preparation
                // uses 1 and the next 2. A reused message keeps its earlier resource handlers, and
                // the one holding 1 returns once the stored value is 2.
                messageHandlerVersions.TryGetValue(decisionPointKey, out handlerVersion);
                messageHandlerVersions[decisionPointKey] = ++handlerVersion;
                imageMessage.OnDidReceiveResources += delegate
                {
                    if (messageHandlerVersions[decisionPointKey] != handlerVersion)
                    {
                        return;
                    }
                    Debug.Log("Image Message loaded resources.");
                    // The show path depends on the enum value: cancer_day and loot_box_open also
                    // restore the event button and default panel, image only hands the message to
                    // the caller, starter_pack activates the pack when iapProduct is present, and
                    // any unlisted point is shown and tracked at once.
                    switch (decisionPoint)
                    {
                        case DecisionPoint.cancer_day:
                        case DecisionPoint.loot_box_open:
                            imageMessage.Show();
                            AddActiveMessage(imageMessage, decisionPointKey);
                            UIController.get.gameEventButton.enabled = true;
                            UIManager.onClosePanel(UiPanel.Default);
                            break;
                        case DecisionPoint.image:
                            if (onImageMessageGet != null)
                            {
                                onImageMessageGet(imageMessage);
                            }
                            break;
                        case DecisionPoint.timed_offer:
                            if (imageMessage.Parameters.ContainsKey("timed_offer_duration") && imageMessage.Parameters.ContainsKey("timed_offer_end_date"))
                            {
                                int duration = 0;
                                int endDate = 0;
                                int.TryParse(imageMessage.Parameters["timed_offer_duration"].ToString(), out duration);
                                int.TryParse(imageMessage.Parameters["timed_offer_end_date"].ToString(), out endDate);
                            }
                            break;
                        case DecisionPoint.starter_pack:
                            if (imageMessage.Parameters.ContainsKey("iapProduct"))
                            {
                                AnalyticsController.instance.starterPack.ActivateStarterPack(imageMessage);
                            }
                            break;
                        case DecisionPoint.game_loaded:
                            // game_loaded waits until the UI stack is empty or holds only one of
                            // the two tutorial avatar panels, checking every 3 seconds, before
                            // showing and tracking the message.
                            StartCoroutine(CheckForSucceed(delegate
                            {
                                return UIManager.isStackEmpty() || (UIManager.stackCount() == 1 && (UIManager.isPanelOnStack(UiPanel.TutorialHudAvatarPanel) || UIManager.isPanelOnStack(UiPanel.TutorialHudAvatarSidePanel)));
                            }, delegate
                            {
                                imageMessage.Show();
                                AddActiveMessage(imageMessage, decisionPointKey);
                            }, 3f));
                            break;
                        default:
                            imageMessage.Show();
                            AddActiveMessage(imageMessage, decisionPointKey);
                            break;
                    }
                };
                // Image points get no dismiss or action handlers here, because the caller owns the
                // message; every other point calls ResetActions before attaching its own handlers.
                if (decisionPoint != DecisionPoint.image)
                {
                    imageMessage.ResetActions();
                    imageMessage.OnDismiss += delegate (ImageMessage.EventArgs obj)
                    {
                        Debug.Log("Image Message dismissed by " + obj.ID);
                        RemoveActiveMessage(imageMessage, decisionPointKey);
                    };
                    imageMessage.OnAction += delegate (ImageMessage.EventArgs obj)
                    {
                        Debug.Log("Image Message actioned by " + obj.ID + " with command " + obj.ActionValue + " type " + obj.ActionType);
                        // An ActionValue containing vgp starts a purchase, reward grants items,
                        // and lootBox starts the loot box purchase; the message is removed from
                        // view handling after any action, including unmatched ones.
                        if (!string.IsNullOrEmpty(obj.ActionValue) && obj.ActionValue.IndexOf("vgp") >= 0)
                        {
                            HandleActionVGP(imageMessage.Parameters, decisionPoint);
                        }
                        else if (obj.ActionValue == "reward")
                        {
                            HandleActionReward(imageMessage.Parameters);
                        }
                        else if (obj.ActionValue == "lootBox")
                        {
                            ReferenceHolder.Get().lootBoxManager.StartPurchase();
                        }
                        RemoveActiveMessage(imageMessage, decisionPointKey);
                    };
                }
                // Fetching is what eventually raises OnDidReceiveResources, so with false the
                // handlers above wait until the caller fetches resources itself.
                if (fetchResourcesImmediately)
                {
                    imageMessage.FetchResources();
                }
                if (OnImageMessageCreated != null)
                {
                    OnImageMessageCreated(imageMessage);
                }
                return;
            }
            // No usable message came back: the waiting event button and panel are restored, and
            // the creation callback is told with null.
            if (decisionPoint == DecisionPoint.cancer_day || decisionPoint == DecisionPoint.loot_box_open)
            {
                UIController.get.gameEventButton.enabled = true;
                UIManager.onClosePanel(UiPanel.Default);
            }
            if (OnImageMessageCreated != null)
            {
                OnImageMessageCreated(null);
            }
        }
    }

    /// <summary>
    /// Replaces any entry for the key with msg, then shows the fade overlay, finding a DeltaFade in
    /// the scene on first use.
    /// </summary>
    public void AddActiveMessage(ImageMessage msg, string dPoint)
    {
        if (activeMessages.ContainsKey(dPoint))
        {
            activeMessages.Remove(dPoint);
        }
        activeMessages.Add(dPoint, msg);
        if (deltaFade == null)
        {
            deltaFade = UnityEngine.Object.FindObjectOfType<DeltaFade>();
        }
        if (deltaFade != null)
        {
            deltaFade.Show();
        }
        else
        {
            Debug.LogError("DeltaFade not found!");
        }
    }

    /// <summary>
    /// The click sound plays on every call. Only with removeFromDict is the entry dropped and the
    /// message destroyed; otherwise it stays tracked and visibility decides. The fade stays while
    /// two or more tracked messages still have an active GameObject and is hidden otherwise.
    /// </summary>
    public void RemoveActiveMessage(ImageMessage msg, string dPoint, bool removeFromDict = false)
    {
        SoundsController.Instance.PlayButtonClick2();
        if (removeFromDict)
        {
            if (activeMessages.ContainsKey(dPoint))
            {
                activeMessages.Remove(dPoint);
            }
            if (msg != null)
            {
                msg.Destroy();
            }
        }
        int num = 0;
        using (Dictionary<string, ImageMessage>.Enumerator enumerator = activeMessages.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.GetGameobject().activeSelf)
                {
                    num++;
                }
            }
        }
        if (num >= 2)
        {
            return;
        }
        if (deltaFade == null)
        {
            deltaFade = UnityEngine.Object.FindObjectOfType<DeltaFade>();
        }
        if (deltaFade != null)
        {
            deltaFade.Hide();
        }
        else
        {
            Debug.LogError("DeltaFade not found!");
        }
    }

    /// <summary>
    /// Without iapProduct nothing is bought. Carousel offers set the funnel before buying and close
    /// the DDNA offers screen afterwards; the second BuyProductID argument is true only for
    /// timed_offer.
    /// </summary>
    private void HandleActionVGP(Dictionary<string, object> parameters, DecisionPoint decisionPoint)
    {
        if (parameters.ContainsKey("iapProduct"))
        {
            if (decisionPoint == DecisionPoint.timed_offers_carousel_local)
            {
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.Carousel;
            }
            IAPController.instance.BuyProductID(parameters["iapProduct"].ToString(), decisionPoint == DecisionPoint.timed_offer);
            if (decisionPoint == DecisionPoint.timed_offers_carousel_local)
            {
                DDNAOffersScreenInitializer component = UIManager.onGetPanelReference(UiPanel.DDNAScreen).GetComponent<DDNAOffersScreenInitializer>();
                if (component != null)
                {
                    component.Exit();
                }
            }
        }
        else
        {
            Debug.Log("There's no iapProduct parameter");
        }
    }

    /// <summary>
    /// Each reward key is handled on its own, so one message can grant several kinds. Values are
    /// parsed with TryParse, so a non-numeric value becomes 0 and that reward is skipped; each
    /// granted reward also forces an upload.
    /// </summary>
    private void HandleActionReward(Dictionary<string, object> parameters)
    {
        if (parameters.Count == 0)
        {
            Debug.LogError("There are no parameters for this reward action! Something is set up incorrectly");
            return;
        }
        if (parameters.ContainsKey("hardCurrency"))
        {
            int diamonds = 0;
            int.TryParse(parameters["hardCurrency"].ToString(), out diamonds);
            if (diamonds > 0)
            {
                // The resource is added at once, and the shown counter is updated from the
                // delegate passed to CreateGiftParticleUI rather than here.
                GameState.Get().AddResource(ResourceType.Diamonds, diamonds, EconomySource.CampaignReward);
                ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Diamond, Vector3.zero, diamonds, 0.25f, 1.75f, Vector3.one, Vector3.one, null, null, delegate
                {
                    GameState.Get().UpdateCounter(ResourceType.Diamonds, diamonds);
                });
                Singleton<DDNA>.Instance.Upload();
            }
        }
        if (parameters.ContainsKey("softCurrency"))
        {
            int coins = 0;
            int.TryParse(parameters["softCurrency"].ToString(), out coins);
            if (coins > 0)
            {
                GameState.Get().AddResource(ResourceType.Coin, coins, EconomySource.CampaignReward);
                ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Coin, Vector3.zero, coins, 0.25f, 1.75f, Vector3.one, Vector3.one, null, null, delegate
                {
                    GameState.Get().UpdateCounter(ResourceType.Coin, coins);
                });
                Singleton<DDNA>.Instance.Upload();
            }
        }
        if (parameters.ContainsKey("voucherReward"))
        {
            int vouchers = 0;
            int.TryParse(parameters["voucherReward"].ToString(), out vouchers);
            if (vouchers > 0)
            {
                GameState.Get().AddVoucher(vouchers, EconomySource.CampaignReward, true);
                ReferenceHolder.Get().giftSystem.CreateGiftParticle(GiftType.Voucher, ReferenceHolder.Get().engine.MainCamera.LookingAt, vouchers, 1f, 2f, new Vector3(2f, 2f, 1f), new Vector3(1f, 1f, 1f), ReferenceHolder.Get().giftSystem.particleSprites[6], null, null, isOverlayScene: true);
                Singleton<DDNA>.Instance.Upload();
            }
        }
        if (parameters.ContainsKey("boosterReward"))
        {
            // boosterReward is an id and an amount split by a comma, so 3,2 gives booster 3 with
            // amount 2; the id indexes the booster database for the icon and badges are refreshed.
            string[] boosterReward = parameters["boosterReward"].ToString().Split(',');
            int boosterID = -1;
            int boosterAmount = 0;
            int.TryParse(boosterReward[0], out boosterID);
            int.TryParse(boosterReward[1], out boosterAmount);
            if (boosterAmount > 0 && boosterID >= 0)
            {
                ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Booster, Vector3.zero, boosterAmount, 1.5f, 1.75f, new Vector3(2f, 2f, 2f), new Vector3(1f, 1f, 1f), ResourcesHolder.Get().boosterDatabase.boosters[boosterID].icon, null, null);
                BadgeNotificationCenter.onBadgeRefreshDemand();
                Singleton<DDNA>.Instance.Upload();
            }
        }
        if (!parameters.ContainsKey("decorationReward"))
        {
            return;
        }
        // decorationReward is a decoration tag and an amount split by a comma, such as tag,4; the
        // tag must match a decoration in the drawer database or nothing is stored.
        string[] decorationReward = parameters["decorationReward"].ToString().Split(',');
        string decoTag = decorationReward[0];
        int decorationAmount = 0;
        int.TryParse(decorationReward[1], out decorationAmount);
        ShopRoomInfo decorationByTag = HospitalAreasMapController.Map.drawerDatabase.GetDecorationByTag(decoTag);
        if (decorationAmount > 0 && decorationByTag != null)
        {
            GameState.Get().AddToObjectStored(decorationByTag, decorationAmount);
            ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Drawer, Vector3.zero, decorationAmount, 0.8f, 2f, new Vector3(3.2f, 3.2f, 1f), new Vector3(2f, 2f, 1f), decorationByTag.ShopImage, null, null);
            Singleton<DDNA>.Instance.Upload();
        }
    }

    /// <summary>
    /// True when any tracked message's GameObject is active; entries left in activeMessages but
    /// hidden do not count.
    /// </summary>
    public bool IsMessageActive()
    {
        using (Dictionary<string, ImageMessage>.Enumerator enumerator = activeMessages.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.GetGameobject().activeSelf)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Closes only the first active message found and stops, so with several open one call closes
    /// one.
    /// </summary>
    public void CloseActiveMessage()
    {
        using (Dictionary<string, ImageMessage>.Enumerator enumerator = activeMessages.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.GetGameobject().activeSelf)
                {
                    enumerator.Current.Value.Close();
                    RemoveActiveMessage(enumerator.Current.Value, enumerator.Current.Key);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The stored value is a long date string, so it parses to midnight of that day; the threshold
    /// becomes the next midnight. A parse failure uses the current local time, pushing the
    /// threshold to the coming midnight.
    /// </summary>
    public void OnNewSession()
    {
        if (PlayerPrefs.HasKey(AnalyticsStrings.LAST_SESSION_TIME_KYE))
        {
            string s = PlayerPrefs.GetString(AnalyticsStrings.LAST_SESSION_TIME_KYE);
            DateTime result;
            try
            {
                result = DateTime.Parse(s, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                result = DateTime.Now;
            }
            // Rounds up to the next full hour, then to the next midnight: 14:25 gains 35 minutes
            // to 15:00 and then 9 hours to 00:00 next day, and a parsed 00:00 gains 60 minutes
            // then 23 hours, landing on the next day's 00:00.
            result = result.AddMinutes(60 - result.Minute);
            result = result.AddHours(24 - result.Hour);
            if (DateTime.UtcNow > result)
            {
                // A failing items report is only logged; the report is cleared either way, so one
                // failure drops that day's data instead of blocking later sessions.
                try
                {
                    AnalyticsController.instance.ReportItemsReport();
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("ReportItemsReport error something went wrong {0}", ex.Message);
                }
                AnalyticsController.ClearItemReport();
            }
        }
        // Written on every call, after the check above, so the next session compares against
        // today; the first-session stamp is written only once.
        PlayerPrefs.SetString(AnalyticsStrings.LAST_SESSION_TIME_KYE, DateTime.UtcNow.ToLongDateString());
        if (!PlayerPrefs.HasKey(AnalyticsStrings.FIRST_SESSION_TIME_KYE))
        {
            PlayerPrefs.SetString(AnalyticsStrings.FIRST_SESSION_TIME_KYE, GetCurentTimeStamp());
        }
    }

    /// <summary>
    /// The nullable is always set from UtcNow, so text is always formatted with the SDK's event
    /// timestamp format in invariant culture, and a trailing invalid suffix is swapped for the
    /// valid one.
    /// </summary>
    public static string GetCurentTimeStamp()
    {
        DateTime? dateTime = DateTime.UtcNow;
        string text = string.Empty;
        if (dateTime.HasValue)
        {
            text = dateTime.Value.ToString(Settings.EVENT_TIMESTAMP_FORMAT, CultureInfo.InvariantCulture);
            if (text.EndsWith(Settings.INVALID_TIMESTAMP_SUFFIX))
            {
                text = text.Replace(Settings.INVALID_TIMESTAMP_SUFFIX, Settings.VALID_TIMESTAMP_SUFFIX);
            }
        }
        return text;
    }

    /// <summary>
    /// UTC date only, with four-digit year, two-digit month and day joined by hyphens, in invariant
    /// culture.
    /// </summary>
    public static string GetCurentDayStamp()
    {
        DateTime? dateTime = DateTime.UtcNow;
        string result = string.Empty;
        if (dateTime.HasValue)
        {
            result = dateTime.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
        return result;
    }

    /// <summary>
    /// A null condition runs onSuccess at once. Otherwise the condition is tested before any wait,
    /// so an already-true condition runs onSuccess without delay; one WaitForSeconds object is
    /// reused for each waitRepeat-second pause.
    /// </summary>
    private IEnumerator CheckForSucceed(Func<bool> successCondition, Action onSuccess, float waitRepeat = 1f)
    {
        if (successCondition == null)
        {
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
        else
        {
            WaitForSeconds wait = new WaitForSeconds(waitRepeat);
            while (!successCondition())
            {
                yield return wait;
            }
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
    }

    private void OnApplicationQuit()
    {
        // Records the session end with the same timestamp format as the first-session key.
        PlayerPrefs.SetString(AnalyticsStrings.LAST_SESSION_TIME_KYE_END, GetCurentTimeStamp());
    }

    private void ClearLogs()
    {
        if (!(LogText == null))
        {
            LogText.text = string.Empty;
        }
    }

    /// <summary>
    /// Does nothing when no Text is assigned. Entries after the first are separated by a blank
    /// line, prefixed with the local long time, and wrapped in a rich-text colour tag for Success
    /// and Error.
    /// </summary>
    public void AddLog(string text, LogType logType)
    {
        if (!(LogText == null))
        {
            bool coloured = false;
            string colour = string.Empty;
            if (logType == LogType.Success)
            {
                coloured = true;
                colour = "#008000ff";
            }
            else if (logType == LogType.Error)
            {
                coloured = true;
                colour = "#ff0000ff";
            }
            string entry = string.Empty;
            if (!string.IsNullOrEmpty(LogText.text))
            {
                entry = "\n\n";
            }
            if (coloured)
            {
                entry = entry + "<color=" + colour + ">";
            }
            entry += DateTime.Now.ToLongTimeString();
            entry += " ";
            entry += text;
            if (coloured)
            {
                entry += "</color>";
            }
            LogText.text += entry;
        }
    }

    public void TestTimedOffer()
    {
        ReportDecisionPoint(DecisionPoint.timed_offer);
    }

    /// <summary>
    /// Sends the test decision point without general parameters; its response takes the default
    /// branch, so any message returned is shown and tracked once its resources load.
    /// </summary>
    public void TestEngagement()
    {
        Engagement engagement = new Engagement("test");
        Singleton<DDNA>.Instance.RequestEngagement(engagement, delegate (Engagement response)
        {
            HandleEngagementResponse(response, DecisionPoint.test);
        }, delegate (Exception exception)
        {
            Debug.LogWarning("Engage reported an error: " + exception.Message);
        });
    }

    /// <summary>
    /// Unlike ReportDecisionPoint this request carries no general parameters; the response follows
    /// the game_loaded path that waits for a clear UI stack.
    /// </summary>
    public void TestEngagementGameLoaded()
    {
        Engagement eng = new Engagement(DecisionPoint.game_loaded.ToString());
        Singleton<DDNA>.Instance.RequestEngagement(eng, delegate(Engagement response)
        {
            HandleEngagementResponse(response, DecisionPoint.game_loaded);
        }, delegate(Exception exception)
        {
            Debug.LogWarning("Engage reported an error: " + exception.Message);
        });
    }

    /// <summary>
    /// Returns the id the SDK is using, which may differ from userId when the SDK was started
    /// without one.
    /// </summary>
    public string GetUSerId()
    {
        return Singleton<DDNA>.Instance.UserID;
    }

    private void LoadDailySesionTime()
    {
    }
}
