using DeltaDNA;
using Hospital;
using Hospital.Story;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's analytics facade. Every report is turned into an event with its parameters and sent
/// through DeltaDNAController, which adds the general parameters and records it with the SDK;
/// decision points and image messages are passed on to it as well. The chapter start levels and the
/// daily item report are kept in PlayerPrefs under the keys of AnalyticsStrings.
/// </summary>
public class AnalyticsController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. A later copy destroys its own GameObject.
    /// </summary>
    public static AnalyticsController instance;

    /// <summary>
    /// The path that led into the IAP shop; the shop reads it when it opens.
    /// </summary>
    public static CurrentIAPFunnel currentIAPFunnel;

    /// <summary>
    /// Shop opens in this session, sent with the iap_shop_open decision point.
    /// </summary>
    public static int IapPopUpCounter;

    private const string FUNNEL_EVENT = "funnel";
    private const string MISSING_RESOURCES_EVENT = "missingResources";
    private const string BUILDING_FEATURE_EVENT = "buildingFeature";
    private const string MASTERSHIP_EVENT = "mastershipGain";
    private const string SOCIAL_HELP_EVENT = "socialHelp";
    private const string SOCIAL_CONNECT_EVENT = "socialConnect";
    private const string BUTTON_CLICK_EVENT = "buttonClick";
    private const string EXCEPTION_EVENT = "exception";
    private const string HELP_TUTORIAL_EVENT = "helpTutorialStarted";
    private const string NAME_CHANGED_EVENT = "hospitalNameChanged";
    private const string INFOGRAPHICS_EVENT = "infographicsCarousel";

    [SerializeField]
    private DeltaDNAController _deltaController;

    /// <summary>
    /// The starter pack offer behind the HUD promo badge.
    /// </summary>
    public StarterPack starterPack = new StarterPack();

    /// <summary>
    /// Item amounts acquired since the last item report: event name, then report source, then
    /// amount. Loaded from PlayerPrefs on first use.
    /// </summary>
    private static Dictionary<string, Dictionary<string, int>> itemReport;

    private static bool sessionStarted;

    /// <summary>
    /// The controller this facade reports through. Falls back to DeltaDNAController.instance when
    /// no reference was wired or the wired one was destroyed.
    /// </summary>
    public DeltaDNAController deltaController
    {
        get
        {
            if (_deltaController == null)
            {
                _deltaController = DeltaDNAController.instance;
            }
            return _deltaController;
        }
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

    private void Start()
    {
        if (!sessionStarted)
        {
            StartCoroutine(StartSessionWhenSDKStarted());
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
    /// Once per run, after the SDK has started: the daily item report is sent if a day has passed,
    /// and the starter pack offer is asked for.
    /// </summary>
    private IEnumerator StartSessionWhenSDKStarted()
    {
        while (deltaController == null || !Singleton<DDNA>.Instance.HasStarted)
        {
            yield return null;
        }
        if (sessionStarted)
        {
            yield break;
        }
        sessionStarted = true;
        deltaController.OnNewSession();
        deltaController.ReportDecisionPoint(DecisionPoint.starter_pack);
    }

    public void RegisterForPushNotifications()
    {
        if (deltaController != null)
        {
            deltaController.RegisterForPushNotifications();
        }
        else
        {
            Debug.LogWarning("RegisterForPushNotifications: no DeltaDNAController");
        }
    }

    /// <summary>
    /// One step of a funnel. The IAP funnels also carry the path that led into the shop.
    /// </summary>
    public void ReportFunnel(string funnelName, int stepNumber, string stepName, Dictionary<string, object> additionalParams = null)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "funnelName", funnelName },
            { "funnelStepNumber", stepNumber },
            { "funnelStepName", stepName }
        };
        if (!string.IsNullOrEmpty(funnelName) && funnelName.StartsWith("IAP"))
        {
            parameters["iapFunnel"] = currentIAPFunnel.ToString();
        }
        AddParams(parameters, additionalParams);
        Send(FUNNEL_EVENT, parameters);
    }

    /// <summary>
    /// An item gained or spent, with what was paid for it. Enhancements gained also count toward
    /// the daily item report.
    /// </summary>
    public void ReportEconomyEvent(EconomyItem item, string itemName, int amount, TransactionVector transaction, EconomyCurrency currency, EconomySource source, int price = 0, TransactionVector priceTransaction = TransactionVector.none)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "itemType", item.ToString() },
            { "itemName", itemName },
            { "itemAmount", amount },
            { "transactionVector", transaction.ToString() },
            { "currency", currency.ToString() },
            { "economySource", source.ToString() },
            { "price", price },
            { "priceVector", priceTransaction.ToString() }
        };
        Send(DeltaDNAEvent.economyEvent.ToString(), parameters);
        if (item == EconomyItem.enhancement && transaction == TransactionVector.IN)
        {
            AddToItemReport(DeltaDNAEvent.dayMedicines, source, amount);
        }
    }

    public void ReportDecisionPoint(DecisionPoint decisionPoint, Dictionary<string, object> additionalParams)
    {
        if (deltaController == null)
        {
            Debug.LogWarning("Decision point " + decisionPoint + " not requested: no DeltaDNAController");
            return;
        }
        deltaController.ReportDecisionPoint(decisionPoint, additionalParams);
    }

    /// <summary>
    /// Requests the decision point after the delay (seconds), so a panel that opens with it is
    /// already on screen when the answer arrives.
    /// </summary>
    public void ReportDecisionPoint(DecisionPoint decisionPoint, float delay)
    {
        if (delay <= 0f)
        {
            ReportDecisionPoint(decisionPoint, null);
            return;
        }
        StartCoroutine(ReportDecisionPointDelayed(decisionPoint, delay));
    }

    private IEnumerator ReportDecisionPointDelayed(DecisionPoint decisionPoint, float delay)
    {
        yield return new WaitForSeconds(delay);
        ReportDecisionPoint(decisionPoint, null);
    }

    public void ReportDecisionPoint(string decisionPoint, DeltaDNAController.OnImageMessageGet onImageMessageCreated, DeltaDNAController.OnFailure onFailure, bool fetchResourcesImmediately)
    {
        if (deltaController == null)
        {
            if (onFailure != null)
            {
                onFailure(new Exception("No DeltaDNAController for decision point " + decisionPoint));
            }
            return;
        }
        deltaController.ReportDecisionPoint(decisionPoint, onImageMessageCreated, onFailure, fetchResourcesImmediately);
    }

    public void ReportImageDecisionPoint(string decisionPoint, DeltaDNAController.OnImageMessageGet onImageMessageGet, DeltaDNAController.OnFailure onFailure)
    {
        if (deltaController == null)
        {
            if (onFailure != null)
            {
                onFailure(new Exception("No DeltaDNAController for image decision point " + decisionPoint));
            }
            return;
        }
        deltaController.ReportImageDecisionPoint(decisionPoint, onImageMessageGet, onFailure);
    }

    /// <summary>
    /// What the player did in a missing-resources popup ("close", "diamondsUsed",
    /// "diamondsAttempt"), with each missing item and the total diamond cost.
    /// </summary>
    public void ReportMissingResouces(List<IMissingResource> missingResources, string action)
    {
        StringBuilder items = new StringBuilder();
        int diamondCost = 0;
        string origin = string.Empty;
        if (missingResources != null)
        {
            foreach (IMissingResource resource in missingResources)
            {
                if (resource == null)
                {
                    continue;
                }
                if (items.Length > 0)
                {
                    items.Append(',');
                }
                items.Append(resource.GetCategory()).Append(':').Append(resource.GetAmount());
                diamondCost += resource.GetCost();
                if (string.IsNullOrEmpty(origin))
                {
                    origin = resource.GetOrigin();
                }
            }
        }
        Send(MISSING_RESOURCES_EVENT, new Dictionary<string, object>
        {
            { "action", action },
            { "missingItems", items.ToString() },
            { "origin", origin ?? string.Empty },
            { "diamondCost", diamondCost }
        });
    }

    public void ReportStorageFull(bool isTankStorage, string originCategory, string action)
    {
        DeltaDNAEvent storageEvent = isTankStorage ? DeltaDNAEvent.tankFull : DeltaDNAEvent.storageFull;
        Send(storageEvent.ToString(), new Dictionary<string, object>
        {
            { "origin", originCategory ?? string.Empty },
            { "action", action }
        });
    }

    /// <summary>
    /// Remembers the player's level when the chapter starts, once per chapter, for the chapter
    /// report.
    /// </summary>
    public void SaveChapterStartLevel(StoryChapter chapter)
    {
        if (chapter == null || string.IsNullOrEmpty(chapter.Code))
        {
            return;
        }
        Dictionary<string, int> startLevels = LoadChapterStartLevels();
        if (startLevels.ContainsKey(chapter.Code))
        {
            return;
        }
        startLevels[chapter.Code] = GetPlayerLevel();
        PlayerPrefs.SetString(AnalyticsStrings.CHAPTER_START_LEVELS_JSON, JsonConvert.SerializeObject(startLevels));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A chapter's tasks are done: the chapter, the level it started on and the level now.
    /// </summary>
    public void ReportChapterEvent(StoryChapter chapter)
    {
        if (chapter == null)
        {
            return;
        }
        int level = GetPlayerLevel();
        int startLevel;
        if (string.IsNullOrEmpty(chapter.Code) || !LoadChapterStartLevels().TryGetValue(chapter.Code, out startLevel))
        {
            startLevel = level;
        }
        Send(DeltaDNAEvent.chapter.ToString(), new Dictionary<string, object>
        {
            { "chapterCode", chapter.Code ?? string.Empty },
            { "chapterID", chapter.ID },
            { "chapterNumber", chapter.ChapterNumber },
            { "chapterStartLevel", startLevel },
            { "chapterEndLevel", level },
            { "chapterLevels", level - startLevel }
        });
    }

    public void ReportBuildingFeature(AnalyticsBuildingAction action, string featureName)
    {
        Send(BUILDING_FEATURE_EVENT, new Dictionary<string, object>
        {
            { "buildingAction", action.ToString() },
            { "featureName", featureName }
        });
    }

    public void ReportConciergeOrder(DeltaDNAEvent conciergeEvent)
    {
        Send(conciergeEvent.ToString(), new Dictionary<string, object>());
    }

    public void ReportMastershipGain(string buildingTag, bool boughtWithDiamonds, int masteryLevel)
    {
        Send(MASTERSHIP_EVENT, new Dictionary<string, object>
        {
            { "buildingTag", buildingTag },
            { "boughtWithDiamonds", boughtWithDiamonds },
            { "masteryLevel", masteryLevel }
        });
    }

    /// <summary>
    /// A help asked or given; helpedSaveID names the player whose request was answered.
    /// </summary>
    public void ReportSocialHelp(SocialHelpAction action, string helpedSaveID = null)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "helpAction", action.ToString() }
        };
        if (!string.IsNullOrEmpty(helpedSaveID))
        {
            parameters.Add("helpedSaveID", helpedSaveID);
        }
        Send(SOCIAL_HELP_EVENT, parameters);
    }

    public void ReportSocialConnect(SocialServiceAction action, SocialEntryPoint entryPoint, SocialServiceType serviceType)
    {
        Send(SOCIAL_CONNECT_EVENT, new Dictionary<string, object>
        {
            { "socialAction", action.ToString() },
            { "entryPoint", entryPoint.ToString() },
            { "socialService", serviceType.ToString() }
        });
    }

    public void ReportButtonClick(PopupNames popupName, ButtonNames buttonName)
    {
        Send(BUTTON_CLICK_EVENT, new Dictionary<string, object>
        {
            { "popupName", popupName.ToString() },
            { "buttonName", buttonName.ToString() }
        });
    }

    public void ReportClientWaveCompleted(DiagRoomType diagRoomType, int waveNumber)
    {
        Send(DeltaDNAEvent.waveCompleted.ToString(), new Dictionary<string, object>
        {
            { "roomType", diagRoomType.ToString() },
            { "waveNumber", waveNumber }
        });
    }

    public void ReportClientWaveRewardCollected(DiagRoomType diagRoomType)
    {
        Send(DeltaDNAEvent.waveRewardCollected.ToString(), new Dictionary<string, object>
        {
            { "roomType", diagRoomType.ToString() }
        });
    }

    /// <summary>
    /// Sends an exception with where it was caught. The report itself never throws.
    /// </summary>
    public void ReportException(string place, Exception exception)
    {
        Send(EXCEPTION_EVENT, new Dictionary<string, object>
        {
            { "place", place ?? string.Empty },
            { "exceptionType", exception != null ? exception.GetType().Name : string.Empty },
            { "exceptionMessage", exception != null ? exception.Message : string.Empty },
            { "stackTrace", exception != null && exception.StackTrace != null ? exception.StackTrace : string.Empty }
        });
    }

    /// <summary>
    /// The help tutorial of a chapter task was opened; taskNumber counts from 1.
    /// </summary>
    public void ReportHelpTutorialStarted(string chapterCode, int taskNumber)
    {
        Send(HELP_TUTORIAL_EVENT, new Dictionary<string, object>
        {
            { "chapterCode", chapterCode ?? string.Empty },
            { "taskNumber", taskNumber }
        });
    }

    /// <summary>
    /// The spa was renamed. Later events carry the new name.
    /// </summary>
    public void ReportHospitalNameChanged(string oldName, string newName)
    {
        if (!string.IsNullOrEmpty(newName))
        {
            AnalyticsGeneralParameters.hospitalName = newName;
        }
        Send(NAME_CHANGED_EVENT, new Dictionary<string, object>
        {
            { "oldName", oldName ?? string.Empty },
            { "newName", newName ?? string.Empty }
        });
    }

    public void ReportInfographicsCarousel()
    {
        Send(INFOGRAPHICS_EVENT, new Dictionary<string, object>());
    }

    public void ReportPremiumHutCompleted(HospitalCharacterInfo characterInfo, string roomTag)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "buildingTag", roomTag }
        };
        AddClientParams(parameters, characterInfo);
        Send(DeltaDNAEvent.premiumCompleted.ToString(), parameters);
    }

    public void ReportPremiumHutTimeOut(IHospitalPatient patient, string roomTag)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "buildingTag", roomTag }
        };
        if (patient != null)
        {
            AddClientParams(parameters, patient.GetHospitalCharacterInfo());
        }
        Send(DeltaDNAEvent.premiumLeft.ToString(), parameters);
    }

    /// <summary>
    /// A small talk started in the room: which one of how many.
    /// </summary>
    public void ReportSmallTalk(DiagnosticRoom room, int totalSmallTalkCount)
    {
        if (room == null)
        {
            return;
        }
        Send(DeltaDNAEvent.smallTalkStarted.ToString(), new Dictionary<string, object>
        {
            { "buildingTag", room.Tag },
            { "smallTalkNumber", room.SmallTalkCounter },
            { "smallTalkTotal", totalSmallTalkCount }
        });
    }

    /// <summary>
    /// Sends one event per daily item kind (AnalyticsStrings.ItemReportSources), with the amount
    /// gathered from each report source since the report was last cleared.
    /// </summary>
    public void ReportItemsReport()
    {
        Dictionary<string, Dictionary<string, int>> report = GetItemReport();
        foreach (KeyValuePair<DeltaDNAEvent, ReportSource[]> itemEvent in AnalyticsStrings.ItemReportSources)
        {
            Dictionary<string, int> amounts;
            report.TryGetValue(itemEvent.Key.ToString(), out amounts);
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            foreach (ReportSource source in itemEvent.Value)
            {
                int amount = 0;
                if (amounts != null)
                {
                    amounts.TryGetValue(source.ToString(), out amount);
                }
                parameters[source.ToString()] = amount;
            }
            Send(itemEvent.Key.ToString(), parameters);
        }
    }

    /// <summary>
    /// Empties the daily item report, in memory and in PlayerPrefs.
    /// </summary>
    public static void ClearItemReport()
    {
        itemReport = new Dictionary<string, Dictionary<string, int>>();
        PlayerPrefs.DeleteKey(AnalyticsStrings.ITEMS_AQUIRED_CASHE_JSON);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds an amount to the daily report of the item kind. The economy source is grouped by
    /// AnalyticsStrings.AliasEconomySources; a source without a group, or whose group the kind does
    /// not list, counts as Other.
    /// </summary>
    private static void AddToItemReport(DeltaDNAEvent itemEvent, EconomySource source, int amount)
    {
        ReportSource[] sources;
        if (amount <= 0 || !AnalyticsStrings.ItemReportSources.TryGetValue(itemEvent, out sources))
        {
            return;
        }
        ReportSource reportSource;
        if (!AnalyticsStrings.AliasEconomySources.TryGetValue(source, out reportSource) || Array.IndexOf(sources, reportSource) < 0)
        {
            reportSource = ReportSource.Other;
        }
        Dictionary<string, Dictionary<string, int>> report = GetItemReport();
        Dictionary<string, int> amounts;
        if (!report.TryGetValue(itemEvent.ToString(), out amounts))
        {
            amounts = new Dictionary<string, int>();
            report.Add(itemEvent.ToString(), amounts);
        }
        int current;
        amounts.TryGetValue(reportSource.ToString(), out current);
        amounts[reportSource.ToString()] = current + amount;
        PlayerPrefs.SetString(AnalyticsStrings.ITEMS_AQUIRED_CASHE_JSON, JsonConvert.SerializeObject(report));
        PlayerPrefs.Save();
    }

    private static Dictionary<string, Dictionary<string, int>> GetItemReport()
    {
        if (itemReport == null)
        {
            string json = PlayerPrefs.GetString(AnalyticsStrings.ITEMS_AQUIRED_CASHE_JSON, string.Empty);
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    itemReport = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, int>>>(json);
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("Item report cache could not be read and starts empty: " + ex.Message);
                }
            }
            if (itemReport == null)
            {
                itemReport = new Dictionary<string, Dictionary<string, int>>();
            }
        }
        return itemReport;
    }

    private static Dictionary<string, int> LoadChapterStartLevels()
    {
        string json = PlayerPrefs.GetString(AnalyticsStrings.CHAPTER_START_LEVELS_JSON, string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                Dictionary<string, int> levels = JsonConvert.DeserializeObject<Dictionary<string, int>>(json);
                if (levels != null)
                {
                    return levels;
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("Chapter start levels could not be read: " + ex.Message);
            }
        }
        return new Dictionary<string, int>();
    }

    private static int GetPlayerLevel()
    {
        GameState gameState = GameState.Get();
        return gameState != null ? gameState.actualLevel : 0;
    }

    private static void AddClientParams(Dictionary<string, object> parameters, HospitalCharacterInfo characterInfo)
    {
        if (characterInfo == null)
        {
            return;
        }
        parameters["clientID"] = characterInfo.ID;
        parameters["waveNumber"] = characterInfo.WaveNumber;
        parameters["clientInWaveNumber"] = characterInfo.ClientInWaveNumber;
    }

    private static void AddParams(Dictionary<string, object> parameters, Dictionary<string, object> additionalParams)
    {
        if (additionalParams == null)
        {
            return;
        }
        foreach (KeyValuePair<string, object> additionalParam in additionalParams)
        {
            parameters[additionalParam.Key] = additionalParam.Value;
        }
    }

    /// <summary>
    /// Records the event through DeltaDNAController; without one, builds the GameEvent with the
    /// general parameters and records it with the SDK as DeltaDNAController does. A failing report
    /// is logged and never stops the game.
    /// </summary>
    private void Send(string eventName, Dictionary<string, object> parameters)
    {
        try
        {
            if (deltaController != null)
            {
                deltaController.ReportEvent(eventName, parameters);
                return;
            }
            GameEvent gameEvent = new GameEvent(eventName);
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                gameEvent.AddParam(parameter.Key, parameter.Value);
            }
            AnalyticsGeneralParameters.AddGeneralParameters(gameEvent);
            Singleton<DDNA>.Instance.RecordEvent<GameEvent>(gameEvent);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("Analytics event {0} was not sent: {1}", eventName, ex.Message);
        }
    }
}
