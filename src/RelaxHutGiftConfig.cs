using System.Collections.Generic;
using UnityEngine;

public static class RelaxHutGiftConfig
{
	public static RelaxValueData giftValues;

    private const string GIFT_RELAX_PARAMETERS = "giftRelaxParameters_";
    private const int GROUPED_PARAMETERS_FIELD_AMOUNT = 55;

    /// <summary>
    /// Initialize required fields from parameters downloaded from cloud
    /// </summary>
    /// <param name="parameters"> The server parameters list</param>
    public static void Initialize(Dictionary<string, object> parameters)
    {
        try
        {
            giftValues = RelaxValueData.Parse(parameters);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    public class RelaxValueData
    { 
        private Dictionary<string, List<DeltaConfig.LevelParamsValueData>> giftRelaxData;

        public RelaxValueData(Dictionary<string, List<DeltaConfig.LevelParamsValueData>> giftRelaxData)
        {
            this.giftRelaxData = giftRelaxData;
        }
        
        public float[] GetGroupedGiftsForLevel(int level, string roomTag)
        {
            int index = 0;

            string tag = roomTag;

            // Returns null when no data was parsed, when the room tag is unknown, or when the
            // tag's list is empty. Tags are compared with exact, case-sensitive matching.
            if (giftRelaxData == null || !giftRelaxData.ContainsKey(tag) || giftRelaxData[tag].Count == 0)
            {
                return null;
            }

            // The scan picks the last entry, in list order, whose Level is at or below level.
            // Entries keep the order of the cloud dictionary and are not sorted. For example, with
            // levels [1, 5, 10], level 4 picks the entry for 1 and level 5 picks the entry for 5.
            // If no entry is at or below level, entry 0 is used.
            for (int i = 0; i < giftRelaxData[tag].Count; i ++)
            {
                if (level >= giftRelaxData[tag][i].Level)
                {
                    index = i;
                }
            }

            return giftRelaxData[tag][index].Parameters;
        }

        private int GetListIdForLevel (Dictionary<string, List<DeltaConfig.LevelParamsValueData>> data, int level, string roomTag)
        {
            // Throws KeyNotFoundException when roomTag is not present in the dictionary.
            List<DeltaConfig.LevelParamsValueData> target = data[roomTag];

            //Go through already parsed list of Level datas
            for (int i = target.Count - 1; i >= 0; i--)
            {
                //check if parsed level is equal or lower the the level paramter from server.
                if (level >= target[i].Level)
                {
                    return i;
                }
            }
            return 0;
        }
        public static RelaxValueData Parse(Dictionary<string, object> parameters)
        {
            // Reads keys shaped like "giftRelaxParameters_<tag>_lvl<n>", each holding 55
            // "/"-separated numbers. Keys with any other value count are skipped silently.
            Dictionary<string, List<DeltaConfig.LevelParamsValueData>> result = DeltaConfig.GetUnParsedLevelParamsValueDict(parameters, GIFT_RELAX_PARAMETERS, GROUPED_PARAMETERS_FIELD_AMOUNT);
            if (result != null && result.Count > 0)
            {
                return new RelaxValueData(result);
            }

            // Null is returned rather than an empty instance when no key matched. Callers must
            // check giftValues for null.
            return null;
        }
    }
}
