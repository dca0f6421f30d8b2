/*
 * Runs the time offer campaigns. For each configured tree it keeps at most one live TimeOffer
 * keyed by tree code, either restored from the save or started at the tree's lowest node.
 * Purchases and no-conversion events move an offer to the tree's success or failure node.
 * FetchNotDownloadedConfigs then requests decision point content for offers still lacking it and,
 * once every reply is in, raises onTimedOffersCountUpdated. LoadFromSave must run after
 * TimeOffersCampaigns.InitializeTrees, since it builds the offers from those trees and subscribes
 * to level notifications.
 */
using System.Collections.Generic;
using Hospital;
using UnityEngine;
using System;
using System.Linq;
using MyBeautyFactory;

/// <summary>
/// main controller for Time Offers
/// </summary>
public class TimeOffersController : MonoBehaviour
{
    public delegate void OnTimedOffersCountUpdated();
    /// <summary>
    /// Raised from HandleEndFetching once a batch of config requests has fully answered, including
    /// when nothing needed fetching.
    /// </summary>
    public event OnTimedOffersCountUpdated onTimedOffersCountUpdated;
    // singleton instance
    private static TimeOffersController instance = null;
    /// <summary>
    /// The tree code whose offer GetTimedOffers puts first; null or empty keeps the stored order.
    /// </summary>
    private string CurrentOfferTreeCode = null;
    // contains all decision offers with its IDs
    private Dictionary<string, TimeOffer> timedOffers = new Dictionary<string, TimeOffer>();
    // use mock data or not in editor mode
    public bool UseMocksInEditor = true;
    // temp TimedOffers data
    private List<KeyValuePair<string, TimeOffer>> _tempListUpdateList = new List<KeyValuePair<string, TimeOffer>>();

    public static TimeOffersController Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.LogWarning("There is no TimeOffersController instance on scene!");
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("There are possibly multiple instances of TimeOffersController on scene!");
        }

        // Unlike the connectors, the newest instance always replaces the registered one; the
        // warning is only informational.
        instance = this;
    }

    /// <summary>
    /// call method to invoke onTimedOffersCountUpdated event
    /// </summary>
    public void InvokeOnTimedOffersCountUpdated()
    {
        if (onTimedOffersCountUpdated != null)
        {
            onTimedOffersCountUpdated();
        }
    }

    public void SetFirstOffer(string treeCode)
    {
        CurrentOfferTreeCode = treeCode;
    }

    /// <summary>
    /// returns dict with TimeOffers
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, TimeOffer> GetTimedOffers()
    {
        if (string.IsNullOrEmpty(CurrentOfferTreeCode))
        {
            // Here the live dictionary itself is returned, so a caller that changes it changes the
            // controller's state.
            return timedOffers;
        }
        else
        {
            // A fresh dictionary with the chosen offer inserted first and the rest after it; it
            // holds the same TimeOffer objects, not copies.
            Dictionary<string, TimeOffer> temp = new Dictionary<string, TimeOffer>();
            if (timedOffers.ContainsKey(CurrentOfferTreeCode))
            {
                /// get first offer in time
                temp.Add(CurrentOfferTreeCode, timedOffers[CurrentOfferTreeCode]);

                /// fallow...
                foreach (var item in timedOffers)
                {
                    if (!item.Key.Equals(CurrentOfferTreeCode))
                    {
                        temp.Add(item.Key, item.Value);
                    }
                }
                return temp;
            }
            else
            {
                return timedOffers;
            }
        }
    }

    /// <summary>
    /// Returns a time offer with given tag
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public TimeOffer GetTimedOffer(string tag)
    {
        if (timedOffers == null || string.IsNullOrEmpty(tag))
        {
            return null;
        }

        return timedOffers.ContainsKey(tag) ? timedOffers[tag] : null;
    }

    /// <summary>
    /// add TimeOffers data to save
    /// </summary>
    public void Save(Save save)
    {
        List<string> timedOffersInSave = new List<string>();
        foreach (var offer in timedOffers)
        {
            // LoadFromSave reads each of these strings back through TimeOffer.CachedData.Parse.
            timedOffersInSave.Add(offer.Value.ToString());
        }
        save.TimedOffers = timedOffersInSave;
    }

    /// <summary>
    /// loads decision offers from save
    /// </summary>
    public void LoadFromSave(Save save)
    {
        // Removing before adding keeps a single subscription when LoadFromSave runs more than
        // once.
        NotificationCenter.Instance.LevelReachedAndClosed.Notification -= LevelReachedAndClosed_Notification;
        NotificationCenter.Instance.LevelReachedAndClosed.Notification += LevelReachedAndClosed_Notification;

        Dictionary<string, TimeOffer.CachedData> cachedTimeOffers = new Dictionary<string, TimeOffer.CachedData>();
        foreach (string config in save.TimedOffers)
        {
            try
            {
                TimeOffer.CachedData timedOffer = TimeOffer.CachedData.Parse(config);
                if (timedOffer != null)
                {
                    // A second entry with the same tree code makes Add throw; the catch logs it
                    // and keeps the first entry.
                    cachedTimeOffers.Add(timedOffer.treeCode, timedOffer);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError($"Error loading timeOffer data from save: config -> {config}, errorMessage -> {ex.Message}");
            }
        }

        // Only trees currently in TimeOffersCampaigns get an offer, so saved state for an unknown
        // tree code is dropped. AddTimedOffer also ignores trees that already have an offer.
        foreach (var tree in TimeOffersCampaigns.trees)
        {
            /// first we check cached data
            if (cachedTimeOffers.ContainsKey(tree.Key))
            {
                AddTimedOffer(new TimeOffer(cachedTimeOffers[tree.Key]));
            }
            else
            {
                TimeOfferCampaignNode startingNode = tree.Value.GetStartingNode();
                if (startingNode != null)
                {
                    // A new tree starts at its lowest node ID; for "totree_one" in the test data,
                    // that is node 1 with decision point "special_iap_section_1". DecisionPoints
                    // always has an entry 0 because string.Split never returns an empty array.
                    AddTimedOffer(new TimeOffer(tree.Key, startingNode.ID, startingNode.DecisionPoints[0]));
                }
            }
        }

        FetchNotDownloadedConfigs();
    }

    private void LevelReachedAndClosed_Notification(LevelReachedAndClosedEventArgs eventArgs)
    {
        FetchNotDownloadedConfigs();
    }

    public void OnIAPSuccessBought(string productId)
    {
        /// look inside for conversion
        List<string> removeTimeOffer = new List<string>();
        // Changes are gathered here and applied after the loop, because changing timedOffers
        // inside the foreach would throw.
        List<TimeOffer> addTimeOffer = new List<TimeOffer>();
        foreach (var timeOfferItem in timedOffers)
        {
            TimeOffer timeOffer = timeOfferItem.Value;
            string offerTreeCode = timeOffer.GetTreeCode();
            if (timeOffer.IsConverted(productId))
            {
                /// pick next node for converted tree
                TimeOfferCampaignNode nextNode = TimeOffersCampaigns.trees[offerTreeCode].GetNodeAfterConversion(timeOffer.GetID());
                // For "totree_one", converting at node 1 leads to node 2, while node 2 has success
                // ID -1, so nextNode is null there. The trees lookup throws KeyNotFoundException
                // if the tree code is no longer configured.
                timeOffer.SetDoneConverted();
                timeOffer.OnDestroy();
                /// if there is node, add this offer
                if (nextNode != null)
                {
                    // With no next node, the finished offer stays in timedOffers.
                    removeTimeOffer.Add(offerTreeCode);
                    addTimeOffer.Add(new TimeOffer(offerTreeCode, nextNode.ID, nextNode.DecisionPoints[0]));
                }
            }
        }

        // Removal must come before adding, because AddTimedOffer skips a tree code that is still
        // present.
        foreach (string treeCodeToRemove in removeTimeOffer)
        {
            timedOffers.Remove(treeCodeToRemove);
        }
        foreach (TimeOffer newTimeOffer in addTimeOffer)
        {
            AddTimedOffer(newTimeOffer);
        }

        if (removeTimeOffer.Count > 0 || addTimeOffer.Count > 0)
        {
            // Any change closes the offers screen and fetches configs for the new offers.
            DDNAOffersScreenInitializer offersScreen = UIManager.onGetPanelReference(UiPanel.DDNAScreen).GetComponent<DDNAOffersScreenInitializer>();
            offersScreen.Exit();
            FetchNotDownloadedConfigs();
        }
    }

    public void OnNoConversionEvent(string treeCode)
    {
        TimeOffer timeOffer = GetTimedOffer(treeCode);
        if (timeOffer == null)
        {
            Debug.LogError("Timed offer can not be null");
            return;
        }
        // Follows the failure branch; for "totree_one" at node 1, this gives node 3. The trees
        // lookup throws if treeCode is not configured.
        TimeOfferCampaignNode nextNode = TimeOffersCampaigns.trees[treeCode].GetNodeAfterNoConversion(timeOffer.GetID());
        timeOffer.SetDoneNotConverted();
        timeOffer.OnDestroy();

        if (nextNode != null)
        {
            timedOffers.Remove(treeCode);
            AddTimedOffer(new TimeOffer(treeCode, nextNode.ID, nextNode.DecisionPoints[0]));
        }
        FetchNotDownloadedConfigs();
    }

    /// <summary>
    /// adds time offer with its tree code as key (unique ID for a tree)
    /// </summary>
    /// <param name="timedOffer"></param>
    private void AddTimedOffer(TimeOffer timedOffer)
    {
        // Keeps at most one offer per tree; an offer for a tree code already present is silently
        // ignored.
        if (!timedOffers.ContainsKey(timedOffer.GetTreeCode()))
        {
            timedOffers.Add(timedOffer.GetTreeCode(), timedOffer);
        }
    }

    private void HandleEndFetching(int requestsLeft)
    {
        // Each callback passes the remaining count, and only the last one, at 0, logs the offers
        // and raises the event.
        if (requestsLeft > 0)
        {
            return;
        }

        Debug.LogError("End fetching configs: " + timedOffers.Count);
        foreach (var item in timedOffers)
        {
            Debug.LogError(item.Value.ToString());
        }
        /// inform anyone about recived configs
        InvokeOnTimedOffersCountUpdated();
    }

    /// <summary>
    /// Returns the number of offers that have not downloaded config from delta
    /// </summary>
    /// <returns></returns>
    private int CountTimedOffersToDownload()
    {
        int counter = 0;
        foreach (var item in timedOffers)
        {
            if (!item.Value.DeltaConfigDownloaded)
            {
                counter++;
            }
        }

        return counter;
    }

    /// <summary>
    /// Fetch decision points from delta server
    /// </summary>
    private void FetchNotDownloadedConfigs()
    {
        // With nothing to fetch, the event is raised at once. Each call keeps its own counter, so
        // overlapping calls may request the same offer twice, and each call raises the event when
        // its own batch ends.
        int requestsCount = CountTimedOffersToDownload();
        if (requestsCount == 0)
        {
            HandleEndFetching(requestsCount);
            return;
        }
        /// collect requests count and counter to decrise recived responses

        foreach (var item in timedOffers)
        {
            if (!item.Value.DeltaConfigDownloaded)
            {
                string decisionPoint = item.Value.GetDecisionPoint();
                // Each callback captures its own offer and the shared requestsCount, which every
                // reply decrements.
                TimeOffer timedOffer = item.Value;
                AnalyticsController.instance.ReportDecisionPoint(
                    decisionPoint,
                    (imageMessage) =>
                    {
                        // A null message still counts as a reply, but OnDeltaConfigDownloaded is
                        // not called for it.
                        if (imageMessage != null)
                        {
                            timedOffer.imageMessage = imageMessage;
                            timedOffer.OnDeltaConfigDownloaded();
                        }
                        requestsCount--;
                        HandleEndFetching(requestsCount);
                    },
                    (ex) =>
                    {
                        // On error the offer is removed from timedOffers, so its tree has no offer
                        // until a later LoadFromSave adds one again.
                        Debug.LogError("Error downloading image message: " + ex.Message);
                        /// if there was error downloading config for one of offers, remove it compleatly, should be never called
                        timedOffers.Remove(timedOffer.GetTreeCode());
                        requestsCount--;
                        HandleEndFetching(requestsCount);
                    }, false);
            }
        }
    }

    void Update()
    {
        // The reused list takes a snapshot of the pairs, so changes to timedOffers during an
        // OnUpdate call do not break this frame's loop, and no new list is allocated each frame.
        _tempListUpdateList.Clear();
        foreach (var timedOffer in timedOffers)
        {
            _tempListUpdateList.Add(timedOffer);
        }

        foreach (var timedOffer in _tempListUpdateList)
        {
            if (timedOffer.Value != null)
            {
                timedOffer.Value.OnUpdate();
            }
        }
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.LevelReachedAndClosed.Notification -= LevelReachedAndClosed_Notification;
        // ToList takes a copy for the same reason before each offer's OnDestroy runs.
        var timedOffersList = timedOffers.ToList();
        foreach (var timedOffer in timedOffersList)
        {
            if (timedOffer.Value != null)
            {
                timedOffer.Value.OnDestroy();
            }
        }
    }

    /// <summary>
    /// This method is available from the component's context menu in the Inspector.
    /// </summary>
    [ContextMenu("FetchOffersConfigs_TEST")]
    public void FetchOffersConfigs_TEST()
    {
        // Replaces all configured trees with two sample trees. "totree_two" has a single node, 4,
        // whose branch IDs 2 and 3 are not in its own tree, so both of its transitions log an
        // error and return null.
        TimeOffersCampaigns.InitializeTrees(new Dictionary<string, object>()
        {
            {"totree_one", "1:2:3:special_iap_section_1#2:-1:-1:special_iap_section_2#3:-1:-1:special_iap_section_3" },
            {"totree_two", "4:2:3:special_iap_section_3" }
        });
        LoadFromSave(new Save());
    }

    [ContextMenu("OpenCarousel_TEST")]
    public void OpenCarousel_TEST()
    {
        // Opens the offers panel directly, without changing any offer.
        DDNAOffersScreenInitializer offersScreen = UIManager.onGetPanelReference(UiPanel.DDNAScreen).GetComponent<DDNAOffersScreenInitializer>();
        offersScreen.Open();
    }
}
