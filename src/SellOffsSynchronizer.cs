#define TEST
using System;
using System.Collections.Generic;
using System.Linq;
using DeltaDNA;
using UnityEngine;

public class SellOffsSynchronizer : MonoBehaviour
{
    private static SellOffsSynchronizer instance;
    private const string CONFIG_TAG = "carousel_decision_points";

    private const char SEPARATOR = ';';

    private Dictionary<string, ImageMessage> imageMessages =
        new Dictionary<string, ImageMessage>();

    private int requestsCount = 0;

    public static SellOffsSynchronizer Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.LogWarning("There is no SellOffsSynchronizer instance on scene!");
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("There are possibly multiple instances of SellOffsSynchronizer on scene!");
        }

        instance = this;
    }

    private void OnConfigsSynced()
    {
        Debug.LogError("OnConfigsSynced: " + imageMessages.Count);
        foreach (var item in imageMessages)
        {
            Debug.LogError(item.Key);
        }
    }


    public void SyncConfig()
    {
    }

    private List<string> decisionPoints_TEST = new List<string>()
    {
        "game_loaded",
        "iap_shop_open",
        "invalid_decision_point"
    };

    private List<string> decisionPointsSecond_TEST = new List<string>()
    {
        "iap_shop_open"
    };

    public void OnMetadataConfigSynced(Dictionary<string, object> parameters)
    {
        if (parameters == null)
        {
            return;
        }

        if (!parameters.ContainsKey(CONFIG_TAG))
        {
            return;
        }

        var rawDecisionPoints = parameters[CONFIG_TAG];

        if (rawDecisionPoints == null)
        {
            return;
        }

        var rawString = rawDecisionPoints.ToString();
        var splitArray = rawString.Split(SEPARATOR);

        FetchOffersConfigs(splitArray.ToList());
    }

    public void LoadResourcesIfNotLoadedAndShowImageMessage(string decisionPoint)
    {
        if (!imageMessages.ContainsKey(decisionPoint))
        {
            return;
        }

        if (imageMessages[decisionPoint] == null)
        {
            return;
        }

        CloseAllShowed();

        if (imageMessages[decisionPoint].IsReady())
        {
            imageMessages[decisionPoint].InvokeOnDidReceiveResources();
        }
        else
        {
            imageMessages[decisionPoint].FetchResources();
        }
    }

#if TEST

    [ContextMenu("FetchOffersConfigs_TEST")]
    public void FetchOffersConfigs_TEST()
    {
        FetchOffersConfigs(decisionPoints_TEST);
    }

    [ContextMenu("FetchOffersConfigsSecond_TEST")]
    public void FetchOffersConfigsSecond_TEST()
    {
        FetchOffersConfigs(decisionPointsSecond_TEST);
    }

    [ContextMenu("LoadAndShow_game_loaded_TEST")]
    public void LoadAndShow_game_loaded_TEST()
    {
        LoadResourcesIfNotLoadedAndShowImageMessage(decisionPoints_TEST[0]);
    }

    [ContextMenu("LoadAndShow_iap_shop_open_TEST")]
    public void LoadAndShow_iap_shop_open_TEST()
    {
        LoadResourcesIfNotLoadedAndShowImageMessage(decisionPoints_TEST[1]);
    }
#endif

    private void CloseAllShowed()
    {
        foreach (var pair in imageMessages)
        {
            if (pair.Value != null && pair.Value.IsShowing())
            {
                pair.Value.CloseWithDissmisBehaviour();
            }
        }
    }

    private void InitializeDictionary(List<string> decisionPoints)
    {
        foreach (var decisionPoint in decisionPoints)
        {
            if (!imageMessages.ContainsKey(decisionPoint))
            {
                imageMessages.Add(decisionPoint, null);
            }
        }

        var toRemove = new List<string>();

        foreach (var pair in imageMessages)
        {
            if (!decisionPoints.Contains(pair.Key))
            {
                toRemove.Add(pair.Key);
            }
        }

        foreach (var keyToRemove in toRemove)
        {
            imageMessages.Remove(keyToRemove);
        }
    }

    public void FetchOffersConfigs(List<string> decisionPoints)
    {
        if (requestsCount > 0)
        {
            return;
        }

        requestsCount = 0;

        InitializeDictionary(decisionPoints);

        foreach (var pair in imageMessages)
        {
            if (pair.Value == null)
            {
                requestsCount++;
            }
        }

        if (requestsCount == 0)
        {
            OnConfigsSynced();
            return;
        }

        foreach (var pair in imageMessages)
        {
            if (pair.Value == null)
            {
                FetchSingleConfig(pair.Key);
            }
        }
    }

    private void HandleEndFetching()
    {
        requestsCount--;
        if (requestsCount <= 0)
        {
            OnConfigsSynced();
        }
    }

    private void FetchSingleConfig(string decisionPoint)
    {
        if (!imageMessages.ContainsKey(decisionPoint))
        {
            HandleEndFetching();
            return;
        }

        var localDecisionPoint = decisionPoint;

        AnalyticsController.instance.ReportDecisionPoint(decisionPoint, imageMessage =>
            {
                if (imageMessage == null)
                {
                    imageMessages.Remove(localDecisionPoint);
                }
                else
                {
                    imageMessages[localDecisionPoint] = imageMessage;
                }

                HandleEndFetching();
            },
            ex =>
            {
                Debug.LogError(string.Format("Error downloading image message: {0}", ex.Message));
                imageMessages.Remove(localDecisionPoint);
                HandleEndFetching();
            }, false);
    }
}
