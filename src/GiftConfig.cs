using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds reward tables read from server parameters. giftValues stays null until Initialize
/// succeeds, and stays at its previous value if parsing throws.
/// </summary>
public static class GiftConfig
{
    public static GiftConfigValueData giftValues;

    //parameters for gift chapters
    private const string GIFT_CHAPTER_OBSTACLE_TOOLS_PARAMETERS = "giftChapterObstacleToolsParameters";
    private const string GIFT_CHAPTER_STORAGE_TOOLS_PARAMETERS = "giftChapterStorageToolsParameters";
    private const string GIFT_CHAPTER_DIAMONDS_PARAMETERS = "giftChapterDiamondsParameters";
    private const string GIFT_CHAPTER_COINS_PARAMETERS = "giftChapterCoinsParameters";
    private const string GIFT_CHAPTER_UNIVERSAL_TOOLS_PARAMETERS = "giftChapterUniversalToolsParameters";
    private const string GIFT_CHAPTER_ENHANCED_ITEMS_PARAMETERS = "giftChapterEnhancedParameters";

    //parameters for treasure chests
    private const string TREASURE_CHEST_OBSTACLE_TOOLS_PARAMETERS = "treasureObstacleToolsParameters";
    private const string TREASURE_CHEST_STORAGE_TOOLS_PARAMETERS = "treasureStorageToolsParameters";
    private const string TREASURE_CHEST_UNIVERSAL_TOOLS_PARAMETERS = "treasureUniversalToolsParameters";
    private const string TREASURE_CHEST_DIAMONDS_PARAMETERS = "treasureDiamondsParameters";
    private const string TREASURE_CHEST_COINS_PARAMETERS = "treasureCoinsParameters";
    private const string TREASURE_CHEST_ENHANCED_ITEMS_PARAMETERS = "treasureEnhancedParameters";
    private const string TREASURE_CHEST_DIAMONDS_AFTER_IAP = "treasureHCafterIAP";
    private const string TREASURE_CHEST_DIAMONDS_AFTER_SPENDING_DIAMONDS = "treasureHCafterUsage";
    private const string TREASURE_CHEST_HC_BONUS_PARAMS = "treasureHCbonusParams";
    private const string TREASURE_CHEST_SPAWN_INTERVAL_PARAM = "treasureChestInterval";
    /// <summary>
    /// Every level entry must carry exactly this many numbers after the level, or Parse drops that
    /// entry.
    /// </summary>
    private const int PARAMETER_FIELD_AMOUNT = 3;

    /// <summary>
    /// Any failure while parsing, such as a missing required key, is only logged, so callers must
    /// cope with giftValues being null or stale.
    /// </summary>
    public static void Initialize(Dictionary<string, object> parameters)
    {
        try
        {
            giftValues = GiftConfigValueData.Parse(parameters);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public class GiftConfigValueData
    {
        #region Data

        private List<GiftConfigParamsValueData> giftChapterObstacleToolsData;
        private List<GiftConfigParamsValueData> giftChapterStorageToolsData;
        private List<GiftConfigParamsValueData> giftChapterDiamondsData;
        private List<GiftConfigParamsValueData> giftChapterCoinsData;
        private List<GiftConfigParamsValueData> giftChapterUniversalTools;
        private List<GiftConfigParamsValueData> giftChapterEnhancedResourcesData;

        private List<GiftConfigParamsValueData> treasureChestObstacleToolsData;
        private List<GiftConfigParamsValueData> treasureChestStorageToolsData;
        private List<GiftConfigParamsValueData> treasureChestDiamondsData;
        private List<GiftConfigParamsValueData> treasureChestCoinsData;
        private List<GiftConfigParamsValueData> treasureChestUniversalToolsData;

        private List<GiftConfigParamsValueData> treasureChestDiamondsAfterIAP;
        private List<GiftConfigParamsValueData> treasureChestDiamondsAfterSpendingDiamonds;
        private List<GiftConfigParamsValueData> treasureChestEnhancedResourcesData;

        /// <summary>
        /// Stays 0 when the server value is not an integer, because TryParse writes 0 on failure.
        /// </summary>
        public int treasureSpawnInterval { get; private set; }

        private string treasureHCbonusParams;

        #endregion

        public GiftConfigValueData(List<GiftConfigParamsValueData> giftChapterObstacleToolsData,
            List<GiftConfigParamsValueData> giftChapterStorageToolsData,
            List<GiftConfigParamsValueData> giftChapterDiamondsData, List<GiftConfigParamsValueData> giftChapterCoinsData, List<GiftConfigParamsValueData> giftChapterUniversalTools,
            List<GiftConfigParamsValueData> treasureChestObstacleToolsData, List<GiftConfigParamsValueData> treasureChestStorageToolsData,
            List<GiftConfigParamsValueData> treasureChestDiamondsData, List<GiftConfigParamsValueData> treasureChestCoinsData, List<GiftConfigParamsValueData> treasureChestUniversalToolsData,
            List<GiftConfigParamsValueData> treasureChestDiamondsAfterIAP, List<GiftConfigParamsValueData> treasureChestDiamondsAfterSpendingDiamonds,
            string treasureHCbonusParams, List<GiftConfigParamsValueData> treasureChestEnhancedResourcesData, List<GiftConfigParamsValueData> giftChapterEnhancedResourcesData, int treasureSpawnInterval)
        {
            this.giftChapterObstacleToolsData = giftChapterObstacleToolsData;
            this.giftChapterStorageToolsData = giftChapterStorageToolsData;
            this.giftChapterDiamondsData = giftChapterDiamondsData;
            this.giftChapterCoinsData = giftChapterCoinsData;
            this.giftChapterUniversalTools = giftChapterUniversalTools;
            this.treasureChestObstacleToolsData = treasureChestObstacleToolsData;
            this.treasureChestStorageToolsData = treasureChestStorageToolsData;
            this.treasureChestDiamondsData = treasureChestDiamondsData;
            this.treasureChestCoinsData = treasureChestCoinsData;
            this.treasureChestUniversalToolsData = treasureChestUniversalToolsData;
            this.treasureChestDiamondsAfterIAP = treasureChestDiamondsAfterIAP;
            this.treasureChestDiamondsAfterSpendingDiamonds = treasureChestDiamondsAfterSpendingDiamonds;
            this.treasureHCbonusParams = treasureHCbonusParams;
            this.treasureChestEnhancedResourcesData = treasureChestEnhancedResourcesData;
            this.giftChapterEnhancedResourcesData = giftChapterEnhancedResourcesData;
            this.treasureSpawnInterval = treasureSpawnInterval;
        }

        public int[] GetTreasureChestEnhancedResourcesDataForLevel(int level)
        {
            // Enhanced lists may be empty when their keys are absent; the index check then yields
            // an empty array instead of throwing.
            var values = GetListIdForLevel(treasureChestEnhancedResourcesData, level);
            return values < treasureChestEnhancedResourcesData.Count ? treasureChestEnhancedResourcesData[values].Parameters : new int[0];
        }

        public int[] GetGiftChapterEnhancedResourcesDataForLevel(int level)
        {
            var values = GetListIdForLevel(giftChapterEnhancedResourcesData, level);
            return values < giftChapterEnhancedResourcesData.Count ? giftChapterEnhancedResourcesData[values].Parameters : new int[0];
        }

        /// <summary>
        /// Unlike the enhanced getters, these index directly, so an empty or null list throws here.
        /// </summary>
        public int[] GetChapterObstacleToolForLevel(int level)
        {
            var values = GetListIdForLevel(giftChapterObstacleToolsData, level);
            return giftChapterObstacleToolsData[values].Parameters;
        }

        public int[] GetTreasureChestObstacleToolForLevel(int level)
        {
            var values = GetListIdForLevel(treasureChestObstacleToolsData, level);
            return treasureChestObstacleToolsData[values].Parameters;
        }

        public int[] GetChapterStorageToolsForLevel(int level)
        {
            var values = GetListIdForLevel(giftChapterStorageToolsData, level);
            return giftChapterStorageToolsData[values].Parameters;
        }

        public int[] GetTreasureChestStorageToolsForLevel(int level)
        {
            var values = GetListIdForLevel(treasureChestStorageToolsData, level);
            return treasureChestStorageToolsData[values].Parameters;
        }

        public int[] GetChapterDiamondsForLevel(int level)
        {
            var values = GetListIdForLevel(giftChapterDiamondsData, level);
            return giftChapterDiamondsData[values].Parameters;
        }

        public int[] GetTreasureChestDiamondsForLevel(int level)
        {
            var values = GetListIdForLevel(treasureChestDiamondsData, level);
            return treasureChestDiamondsData[values].Parameters;
        }

        public int[] GetTreasureChestDiamondsAfterIAPForLevel(int level)
        {
            var values = GetListIdForLevel(treasureChestDiamondsAfterIAP, level);
            return treasureChestDiamondsAfterIAP[values].Parameters;
        }

        public int[] GetTreasureChestDiamondsAfterSpendingDiamondsForLevel(int level)
        {
            var values = GetListIdForLevel(treasureChestDiamondsAfterSpendingDiamonds, level);
            return treasureChestDiamondsAfterSpendingDiamonds[values].Parameters;
        }

        public int[] GetChapterCoinsForLevel(int level)
        {
            var values = GetListIdForLevel(giftChapterCoinsData, level);
            return giftChapterCoinsData[values].Parameters;
        }

        public int[] GetTreasureChestCoinsForLevel(int level)
        {
            var values = GetListIdForLevel(treasureChestCoinsData, level);
            return treasureChestCoinsData[values].Parameters;
        }

        public int[] GetChapterUniversalToolsForLevel(int level)
        {
            var values = GetListIdForLevel(giftChapterUniversalTools, level);
            return giftChapterUniversalTools[values].Parameters;
        }

        public int[] GetTreasureChestUniversalToolsForLevel(int level)
        {
            var values = GetListIdForLevel(treasureChestUniversalToolsData, level);
            return treasureChestUniversalToolsData[values].Parameters;
        }

        /// <summary>
        /// Expects integers separated by ';', e.g. "0;0;0;0" gives four zeros; any non-integer part
        /// makes int.Parse throw.
        /// </summary>
        public int[] GetHCBonusData()
        {
            var stringData = treasureHCbonusParams.Split(';');
            return Array.ConvertAll(stringData, int.Parse);
        }

        /// <summary>
        /// Scans from the end and returns the last entry whose Level is at or below the given
        /// level, so entries must be sorted by ascending Level. With levels 1, 5, 10 and level 7 it
        /// returns index 1. A level below every entry falls back to index 0.
        /// </summary>
        private int GetListIdForLevel(List<GiftConfigParamsValueData> data, int level)
        {
            for (int i = data.Count - 1; i >= 0; i--)
            {
                if (level >= data[i].Level)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Entries are separated by '?', and each one is parsed on its own; malformed entries are
        /// skipped rather than failing the whole list. An empty string yields null, which makes the
        /// non-enhanced getters throw.
        /// </summary>
        static List<GiftConfigParamsValueData> GetGiftData(object param)
        {
            if (!string.IsNullOrEmpty(param.ToString()))
            {
                List<GiftConfigParamsValueData> result = new List<GiftConfigParamsValueData>();
                var paramConfigString = param.ToString();
                if (!string.IsNullOrEmpty(paramConfigString))
                {
                    var chaptersDataStrings = paramConfigString.Split('?');
                    if (chaptersDataStrings != null && chaptersDataStrings.Length > 0)
                    {
                        for (int i = 0; i < chaptersDataStrings.Length; i++)
                        {
                            GiftConfigParamsValueData temp = GiftConfigParamsValueData.Parse(chaptersDataStrings[i],PARAMETER_FIELD_AMOUNT);
                            if (temp != null)
                            {
                                result.Add(temp);
                            }
                        }
                        return result;
                    }
                }
            }
            return null;
        }

        static string GetHCBonusParam(object param)
        {
            // An empty server value becomes four zeros so GetHCBonusData still parses.
            return string.IsNullOrEmpty(param.ToString()) ? "0;0;0;0" : param.ToString();
        }

        /// <summary>
        /// Every key except the two enhanced ones is read with the indexer, so a missing key throws
        /// KeyNotFoundException, which Initialize catches.
        /// </summary>
        public static GiftConfigValueData Parse(Dictionary<string, object> parameter)
        {
            int treasureSpawnInterval = 0;
            int.TryParse(parameter[TREASURE_CHEST_SPAWN_INTERVAL_PARAM].ToString(), out treasureSpawnInterval);
            var result = new GiftConfigValueData(
                GetGiftData(parameter[GIFT_CHAPTER_OBSTACLE_TOOLS_PARAMETERS]),
                GetGiftData(parameter[GIFT_CHAPTER_STORAGE_TOOLS_PARAMETERS]),
                GetGiftData(parameter[GIFT_CHAPTER_DIAMONDS_PARAMETERS]),
                GetGiftData(parameter[GIFT_CHAPTER_COINS_PARAMETERS]),
                GetGiftData(parameter[GIFT_CHAPTER_UNIVERSAL_TOOLS_PARAMETERS]),
                GetGiftData(parameter[TREASURE_CHEST_OBSTACLE_TOOLS_PARAMETERS]),
                GetGiftData(parameter[TREASURE_CHEST_STORAGE_TOOLS_PARAMETERS]),
                GetGiftData(parameter[TREASURE_CHEST_DIAMONDS_PARAMETERS]),
                GetGiftData(parameter[TREASURE_CHEST_COINS_PARAMETERS]),
                GetGiftData(parameter[TREASURE_CHEST_UNIVERSAL_TOOLS_PARAMETERS]),

                GetGiftData(parameter[TREASURE_CHEST_DIAMONDS_AFTER_IAP]),
                GetGiftData(parameter[TREASURE_CHEST_DIAMONDS_AFTER_SPENDING_DIAMONDS]),
                GetHCBonusParam(parameter[TREASURE_CHEST_HC_BONUS_PARAMS]),

                parameter.ContainsKey(TREASURE_CHEST_ENHANCED_ITEMS_PARAMETERS) ? (GetGiftData(parameter[TREASURE_CHEST_ENHANCED_ITEMS_PARAMETERS]) ?? new List<GiftConfigParamsValueData>()) : new List<GiftConfigParamsValueData>(),
                parameter.ContainsKey(GIFT_CHAPTER_ENHANCED_ITEMS_PARAMETERS) ? (GetGiftData(parameter[GIFT_CHAPTER_ENHANCED_ITEMS_PARAMETERS]) ?? new List<GiftConfigParamsValueData>()) : new List<GiftConfigParamsValueData>(),
                treasureSpawnInterval
                );

            return result;
        }
    }

    public class GiftConfigParamsValueData
    {
        public GiftConfigParamsValueData(int level, int[] parameters)
        {
            Level = level;
            Parameters = parameters;
        }

        public int Level { get; private set; }

        public int[] Parameters { get; private set; }

        /// <summary>
        /// Format is "level;a/b/c", e.g. "5;10/20/30" gives Level 5 and {10, 20, 30}. Numbers go
        /// through float and are truncated, so "2.9" becomes 2; text that is not a number throws.
        /// </summary>
        public static GiftConfigParamsValueData Parse(string parsedData,int paramsAmount)
        {
            if (!string.IsNullOrEmpty(parsedData))
            {
                var chapterData = parsedData.Split(';');
                if (chapterData != null && chapterData.Length > 1)
                {
                    var data = chapterData[1].Split('/');
                    // Entries with the wrong field count return null and are dropped by the
                    // caller.
                    if (data.Length == paramsAmount)
                    {
                        int[] parameters = new int[data.Length];
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            parameters[i] = (int)Convert.ToSingle(data[i], CultureInfo.InvariantCulture);
                        }

                        return new GiftConfigParamsValueData((int)Convert.ToSingle(chapterData[0], CultureInfo.InvariantCulture), parameters);
                    }
                }
            }
            return null;
        }
    }
}
