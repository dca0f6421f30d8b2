/*
 * Turns compact text values from cloud parameters into float arrays. One record is a '/' separated
 * list of numbers, such as "10/20/30". Records can be joined with '?', can carry a leading level
 * as "level;values", or can take their level from a key suffix such as "_lvl5". The
 * ParamsValueData and LevelParamsValueData Parse methods return null when the value count does not
 * match, and the list and dictionary builders drop those nulls. Non-numeric fields are not
 * dropped: Convert.ToSingle throws on them, and the exception goes back to the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DeltaConfig
{
    /// <summary>
    /// Marker that GetUnParsedLevelParamsValueDict searches for in a parameter key to split the tag
    /// from the level number, as in "room1_lvl5".
    /// </summary>
    private const string LVL_TAG = "_lvl";

    /// <summary>
    /// Gets the list of unparsed values seperated with "?" in string
    /// and sorts it with the amount of parameters in each iteration this list has
    /// </summary>
    public static List<ParamsValueData> GetUnParsedParamsValueList(string parameters, int amount)
    {
        // The list is created lazily, so the result is null, not an empty list, when the input is
        // null or empty or when no record parses.
        List<ParamsValueData> dataList = null;

        if (!string.IsNullOrEmpty(parameters))
        {
            string[] dataRaw = parameters.Split('?');

            if (dataRaw != null && dataRaw.Length > 0)
            {
                for (int i = 0; i < dataRaw.Length; i++)
                {
                    // A record whose field count differs from amount is skipped without notice.
                    // For example, "1/2/3?4/5" with amount 3 gives a single entry [1, 2, 3].
                    ParamsValueData data = ParamsValueData.Parse(dataRaw[i], amount);

                    if (data != null)
                    {
                        if (dataList == null) dataList = new List<ParamsValueData>();
                        dataList.Add(data);
                    }
                }
            }
        }         

        return dataList;
    }

    /// <summary>
    /// Same as the overload above, except that no field count is enforced, so records of any length
    /// are kept.
    /// </summary>
    public static List<ParamsValueData> GetUnParsedParamsValueList(string parameters)
    {
        List<ParamsValueData> dataList = null;

        if (!string.IsNullOrEmpty(parameters))
        {
            string[] dataRaw = parameters.Split('?');

            if (dataRaw != null && dataRaw.Length > 0)
            {
                for (int i = 0; i < dataRaw.Length; i++)
                {
                    ParamsValueData data = ParamsValueData.Parse(dataRaw[i]);

                    if (data != null)
                    {
                        if (dataList == null) dataList = new List<ParamsValueData>();
                        dataList.Add(data);
                    }
                }
            }
        }

        return dataList;
    }

    /// <summary>
    /// Gets the list of unparsed values seperated with "?" in string
    /// and sorts it with the amount of parameters in each iteration this list has
    /// </summary>
    public static List<LevelParamsValueData> GetUnParsedLevelParamsValueList(string parameters, int amount)
    {
        // Each '?' separated record must look like "level;a/b/..." with exactly amount values
        // after the ';'. Records with another shape are dropped, and the result is null if none
        // remain.
        List<LevelParamsValueData> dataList = null;

        if (!string.IsNullOrEmpty(parameters))
        {
            string[] dataRaw = parameters.Split('?');

            if (dataRaw != null && dataRaw.Length > 0)
            {
                for (int i = 0; i < dataRaw.Length; i++)
                {
                    LevelParamsValueData data = LevelParamsValueData.Parse(dataRaw[i], amount);

                    if (data != null)
                    {
                        if (dataList == null) dataList = new List<LevelParamsValueData>();
                        dataList.Add(data);
                    }
                }
            }
        }

        return dataList;
    }

    /// <summary>
    /// Level records of any value count are accepted; as with the other builders, a null or empty
    /// input gives null.
    /// </summary>
    public static List<LevelParamsValueData> GetUnParsedLevelParamsValueList(string parameters)
    {
        List<LevelParamsValueData> dataList = null;

        if (!string.IsNullOrEmpty(parameters))
        {
            string[] dataRaw = parameters.Split('?');

            if (dataRaw != null && dataRaw.Length > 0)
            {
                for (int i = 0; i < dataRaw.Length; i++)
                {
                    LevelParamsValueData data = LevelParamsValueData.Parse(dataRaw[i]);

                    if (data != null)
                    {
                        if (dataList == null) dataList = new List<LevelParamsValueData>();
                        dataList.Add(data);
                    }
                }
            }
        }

        return dataList;
    }

    /// <summary>
    /// Gets the list of unparsed values seperated with "?" and with level tag + level number in string
    /// and sorts it with the amount of parameters in each iteration this list has
    /// </summary>
    public static Dictionary<string, List<LevelParamsValueData>> GetUnParsedLevelParamsValueDict (Dictionary<string, object> parameters, string name, int paramsAmount)
    {
        // Unlike the list builders, this always returns a dictionary, empty when nothing matches.
        Dictionary<string, List<LevelParamsValueData>> dataDict = new Dictionary<string, List<LevelParamsValueData>>();

        //Check if param has any values
        if (parameters != null && parameters.Count > 0)
        {
            //Run trough all params with this key name
            foreach(var item in parameters)
            {
                //Check if current param key starts with given key name
                if (item.Key.StartsWith(name))
                {
                    //Take the leftover string after removing param key name from it
                    string lvlTag = item.Key.Replace(name, string.Empty);
                    // Example with name "giftRelaxParameters_" and key
                    // "giftRelaxParameters_room1_lvl5": lvlTag is "room1_lvl5", which contains the
                    // marker, so the key goes on to level parsing.
                    if (!string.IsNullOrEmpty(lvlTag) && lvlTag.Contains(LVL_TAG))
                    {
                        //Take the level number from substring including lvl tag and removing it after
                        string levelNumber = item.Key.Substring(item.Key.IndexOf(LVL_TAG));
                        // levelNumber is cut from the full key starting at the first "_lvl",
                        // giving "_lvl5". Removing it leaves the tag "room1", and removing the
                        // marker then leaves "5".
                        string tagWithoutLvl = lvlTag.Replace(levelNumber, string.Empty);
                        levelNumber = levelNumber.Replace(LVL_TAG, string.Empty);

                        // A key that ends right after the marker, or has nothing between the name
                        // and the marker, is skipped.
                        if (!string.IsNullOrEmpty(levelNumber) && !string.IsNullOrEmpty(tagWithoutLvl))
                        {
                            // A suffix such as "5a" fails TryParse, and the key is ignored.
                            int level = 0;
                            //check if levelnumber conversion is successful
                            if (int.TryParse(levelNumber, out level))
                            {
                                // The level comes from the key, so the value holds only the '/'
                                // separated numbers. ToString is called on the raw value, so a
                                // null value throws instead of being skipped.
                                LevelParamsValueData data = LevelParamsValueData.Parse(level, parameters[item.Key].ToString(), paramsAmount);
                                if (data != null)
                                {
                                    // Records are grouped per tag in the order the source
                                    // dictionary enumerates its keys. The lists are not sorted by
                                    // level.
                                    if (dataDict.ContainsKey(tagWithoutLvl))
                                    {
                                        if (dataDict[tagWithoutLvl] != null)
                                        {
                                            if (dataDict[tagWithoutLvl].Count > 0)
                                            {
                                                bool found = false;
                                                for (int i = 0; i < dataDict[tagWithoutLvl].Count; i++)
                                                {
                                                    // With duplicate levels for one tag, the first one
                                                    // enumerated is kept and later ones are dropped.
                                                    if (dataDict[tagWithoutLvl][i].Level == data.Level) //the level already exists, keep the existing entry
                                                    {
                                                        found = true;
                                                        break;
                                                    }
                                                }

                                                if (!found)
                                                {
                                                    dataDict[tagWithoutLvl].Add(data);
                                                }
                                                
                                            }
                                            else
                                            {
                                                dataDict[tagWithoutLvl].Add(data);
                                            }
                                        }
                                        else
                                        {
                                            // A tag key that maps to a null list gets a fresh list
                                            // holding this record.
                                            List<LevelParamsValueData> newData = new List<LevelParamsValueData> { data };
                                            dataDict[tagWithoutLvl] = newData;
                                        }
                                    }
                                    else
                                    {
                                        List<LevelParamsValueData> newData = new List<LevelParamsValueData> { data };
                                        dataDict.Add(tagWithoutLvl, newData);
                                    }                                    
                                }
                            }
                        }
                    }
                }
            }
        }

        // Tags whose records all failed to parse never get an entry.
        return dataDict;        
    }

    /// <summary>
    /// This class is used to generate a list of LevelParamValueData from string with seperator ";"
    /// </summary>
    public class LevelParamsValueData : ParamsValueData
    {
        /// <summary>
        /// Adds a level number to the value array, so callers can look up the record that applies
        /// at a player level.
        /// </summary>
        public LevelParamsValueData(int level, float[] parameters) : base (parameters)
        {
            this.Level = level;
        }

        public int Level { get; private set; }

        /// <summary>
        /// Hides the base Parse. For "5;1/2/3" with paramsAmount 3 this gives level 5 and [1, 2,
        /// 3]. Fields after a second ';' are ignored.
        /// </summary>
        public new static LevelParamsValueData Parse (string parsedData, int paramsAmount)
        {
            if (!string.IsNullOrEmpty(parsedData))
            {
                string[] dataValues = parsedData.Split(';');
                if (dataValues != null && dataValues.Length > 1)
                {
                    string[] levelAmounts = dataValues[1].Split('/');
                    if (levelAmounts.Length == paramsAmount)
                    {
                        float[] groupedGifts = new float[levelAmounts.Length];

                        for (int i = 0; i < groupedGifts.Length; i++)
                        {
                            groupedGifts[i] = Convert.ToSingle(levelAmounts[i]);
                        }

                        // The level is read as a float and then cut to an int, so "5.7" becomes
                        // level 5.
                        return new LevelParamsValueData((int)Convert.ToSingle(dataValues[0]), groupedGifts);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Used when the level comes from somewhere other than the text itself, as in the key
        /// suffix handled by GetUnParsedLevelParamsValueDict.
        /// </summary>
        public static LevelParamsValueData Parse(int level, string parsedData, int paramsAmount)
        {
            if (!string.IsNullOrEmpty(parsedData))
            {
                string[] levelAmounts = parsedData.Split('/');
                // An exact count is required. With paramsAmount 55, a value holding 54 numbers
                // gives null.
                if (levelAmounts.Length == paramsAmount)
                {
                    float[] groupedGifts = new float[levelAmounts.Length];

                    for (int i = 0; i < groupedGifts.Length; i++)
                    {
                        groupedGifts[i] = Convert.ToSingle(levelAmounts[i]);
                    }

                    return new LevelParamsValueData(level, groupedGifts);
                }
            }

            return null;
        }

        /// <summary>
        /// A record without a ';' gives null, because there is no values part.
        /// </summary>
        public new static LevelParamsValueData Parse(string parsedData)
        {
            if (!string.IsNullOrEmpty(parsedData))
            {
                string[] dataValues = parsedData.Split(';');
                if (dataValues != null && dataValues.Length > 1)
                {
                    string[] levelAmounts = dataValues[1].Split('/');
                    // String.Split always returns at least one element, so any record that has a
                    // ';' gets this far. An empty values part such as "5;" then throws in
                    // Convert.ToSingle.
                    if (levelAmounts.Length > 0)
                    {
                        float[] groupedGifts = new float[levelAmounts.Length];

                        for (int i = 0; i < groupedGifts.Length; i++)
                        {
                            groupedGifts[i] = Convert.ToSingle(levelAmounts[i]);
                        }

                        return new LevelParamsValueData((int)Convert.ToSingle(dataValues[0]), groupedGifts);
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// This class is used to generate a list of ParamValueData form string with seperator "/"
    /// </summary>
    public class ParamsValueData
    {
        /// <summary>
        /// Holds the array it is given, without copying it.
        /// </summary>
        public ParamsValueData (float[] parameters)
        {
            this.Parameters = parameters;
        }

        public float[] Parameters { get; private set; }

        /// <summary>
        /// For "10/20/30", a paramsAmount of 3 gives [10, 20, 30] and a paramsAmount of 2 gives
        /// null. Numbers are read with the current culture's number format.
        /// </summary>
        public static ParamsValueData Parse(string parsedData, int paramsAmount)
        {
            if (!string.IsNullOrEmpty(parsedData))
            {
                string[] levelAmounts = parsedData.Split('/');
                if (levelAmounts.Length == paramsAmount)
                {
                    float[] groupedGifts = new float[levelAmounts.Length];
                    for (int i = 0; i < groupedGifts.Length; i++)
                    {
                        // An empty field, as in "1//3", or any non-numeric text throws
                        // FormatException here instead of returning null.
                        groupedGifts[i] = Convert.ToSingle(levelAmounts[i]);
                    }

                    return new ParamsValueData(groupedGifts);
                }
            }

            return null;
        }

        /// <summary>
        /// Accepts any count of values. "7" gives [7], and an empty or null string gives null.
        /// </summary>
        public static ParamsValueData Parse(string parsedData)
        {
            if (!string.IsNullOrEmpty(parsedData))
            {
                string[] levelAmounts = parsedData.Split('/');
                if (levelAmounts.Length > 0)
                {
                    float[] groupedGifts = new float[levelAmounts.Length];
                    for (int i = 0; i < groupedGifts.Length; i++)
                    {
                        groupedGifts[i] = Convert.ToSingle(levelAmounts[i]);
                    }

                    return new ParamsValueData(groupedGifts);
                }
            }

            return null;
        }
    }
}
