/*
 * Holds campaign state in public collections, each created empty, so callers can add entries
 * without a null check.
 */
using Hospital;
using UnityEngine;
using IsoEngine;
using System.Collections.Generic;

public class CampaignData {
    public List<CampaingType> loadedCampaignTypes = new List<CampaingType>();
    public enum CampaingType {
        Default,
        LevelGoals,
    }

    public List<string> campaignDataIds = new List<string>();
    public Dictionary<string, string> campaigns = new Dictionary<string, string>();
}
