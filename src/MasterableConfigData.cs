using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Hospital;

/// <summary>
/// Mastery data with type for an Upgradeable object. It determines which multipliers
/// are present for given masterable and which parameters they have.
/// </summary>
public class MasterableConfigData
{
    /// <summary>
    /// Gets the unlock levels parameter. For which level new "multipliers levels" are
    /// unlocked within the masterable.
    /// </summary>
    /// <value>The unlock levels.</value>
    public MasteryData UnlockLevels { get; private set; }

    /// <summary>
    /// Gets the items required for untlocking next level of the masterable.
    /// </summary>
    /// <value>The upgrade item ids.</value>
    public MasteryDataItems MasteryUpgrades { get; private set; }


    /// <summary>
    /// Keyed by multiplier type. GetMasterableMultiplier accepts a null dictionary, but
    /// GetMaxLevelTreshold and GetMinLevelTreshold enumerate it directly and need it non-null.
    /// </summary>
    private Dictionary<MasterableMultiplierType, MasteryDataMultiplier> masteryMultipliers;

    /// <summary>
    /// Initializes a new instance of the <see cref="MasterableConfigData"/> class.
    /// </summary>
    /// <param name="unlockLevels">Unlock levels.</param>
    /// <param name="masteryUpgrades">Mastery upgrades.</param>
    /// <param name="masteryMultipliers">Mastery multipliers.</param>
    public MasterableConfigData(MasteryData unlockLevels,MasteryDataItems masteryUpgrades, Dictionary<MasterableMultiplierType,MasteryDataMultiplier> masteryMultipliers)
    {
        this.UnlockLevels = unlockLevels;
        this.MasteryUpgrades = masteryUpgrades;
        this.masteryMultipliers = masteryMultipliers;
    }

    /// <summary>
    /// Gets the masterable multiplier for a given type of multiplier for the masterable.
    /// </summary>
    /// <returns>The masterable multiplier.</returns>
    /// <param name="masterableMultiplierType">Masterable multiplier type.</param>
    public MasteryDataMultiplier GetMasterableMultiplier(MasterableMultiplierType masterableMultiplierType)
    {
        // Returns null both when no dictionary was given and when the type has no entry, so
        // callers must handle null.
        if (masteryMultipliers != null && masteryMultipliers.ContainsKey(masterableMultiplierType))
            return masteryMultipliers[masterableMultiplierType];
        return null;
    }

    /// <summary>
    /// Returns the biggest defined level for any multiplier of the masterable (max. threshold)
    /// </summary>
    /// <returns>The level treshold.</returns>
    public int GetMaxLevelTreshold()
    {
        // Starts at 0: an empty dictionary gives 0, and maxima below 0 never lower the result.
        int i = 0;
        foreach (var pair in masteryMultipliers)
        {
            if (i < pair.Value.Threshold_Parameter_Max)
                i = pair.Value.Threshold_Parameter_Max;
        }
        return i;
    }

    /// <summary>
    /// Gets the smallest level threshold for any multiplier of the masterable (min. threshold)
    /// </summary>
    /// <returns>The level treshold.</returns>
    public int GetMinLevelTreshold()
    {
        // Starts at int.MaxValue, so an empty dictionary returns int.MaxValue rather than a real
        // level.
        int i = int.MaxValue;
        foreach (var pair in masteryMultipliers)
        {
            if (i > pair.Value.Threshold_Parameter_Min)
                i = pair.Value.Threshold_Parameter_Min;
        }
        return i;
    }
}

/// <summary>
/// Mastery data with actual required parameter for the masterable.
/// </summary>
public class MasteryData
{
    /// <summary>
    /// Keeps the given array references; later changes to those arrays show through these
    /// properties.
    /// </summary>
    public MasteryData(float[] algorithmParameters, float[] parameters)
    {
        this.AlgorithmParameters = algorithmParameters;
        this.Parameters = parameters;
    }

    public float[] AlgorithmParameters { get; private set; }
    public float[] Parameters { get; private set; }

    /// <summary>
    /// Expects at least two '?'-separated groups of ';'-separated floats: algorithm parameters,
    /// then parameters. For example "1;2?10;20;30" gives [1, 2] and [10, 20, 30]. Groups after the
    /// second are ignored. Null or empty input, a single group, or any unparsable number returns
    /// null.
    /// </summary>
    public static MasteryData Parse(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            string[] strParts = str.Split('?');
            if (strParts.Length > 1)
            {
                string[] algorithmParams = strParts[0].Split(';');
                float[] algorithmArr;
                
                // Split always yields at least one element, so an empty group arrives as one empty
                // string, which fails to parse and returns null.
                if (algorithmParams.Length > 0)
                {
                    algorithmArr = new float[algorithmParams.Length];
                    for (int i = 0; i < algorithmParams.Length; i++)
                    {
                        // One bad value rejects the whole string, and no partial arrays are
                        // returned. Parsing uses the invariant number format.
                        if (!float.TryParse(algorithmParams[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out algorithmArr[i]))
                        {
                            return null;
                        }
                    }
                }
                else
                    return null;

                string[] parameters = strParts[1].Split(';');
                float[] parametersArr;
                if (parameters.Length > 0)
                {
                    parametersArr = new float[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        if (!float.TryParse(parameters[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parametersArr[i]))
                        {
                            return null;
                        }
                    }
                }
                else
                    return null;

                return new MasteryData(algorithmArr, parametersArr);
            }           
        }
        return null;
    }
}

/// <summary>
/// Defines a list of required upgrade items for the masterable to go to the next level.
/// </summary>
public class MasteryDataItems : MasteryData
{
    public MasteryDataItems(float[] algorithmParameters, float[] parameters, List<MedicineRef> masteryUpgradeItems) : base(algorithmParameters, parameters)
    {
        this.UpgradeItems = masteryUpgradeItems;
    }

    public List<MedicineRef> UpgradeItems { get; private set; }

    /// <summary>
    /// Needs at least three groups: algorithm parameters, parameters, then ';'-separated upgrade
    /// items read by MedicineRef.Parse. Extra groups are ignored.
    /// </summary>
    public new static MasteryDataItems Parse(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            string[] strParts = str.Split('?');
            if (strParts.Length > 2)
            {
                string[] algorithmParams = strParts[0].Split(';');
                float[] algorithmArr;
                List<MedicineRef> upgradeItemsArr = new List<MedicineRef>();

                if (algorithmParams.Length > 0)
                {
                    algorithmArr = new float[algorithmParams.Length];
                    for (int i = 0; i < algorithmParams.Length; i++)
                    {
                        if (!float.TryParse(algorithmParams[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out algorithmArr[i]))
                        {
                            return null;
                        }
                    }
                }
                else
                    return null;

                string[] parameters = strParts[1].Split(';');
                float[] parametersArr;
                if (parameters.Length > 0)
                {
                    parametersArr = new float[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        if (!float.TryParse(parameters[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parametersArr[i]))
                        {
                            return null;
                        }
                    }
                }
                else
                    return null;

                string[] upgradeItems = strParts[2].Split(';');
                if (upgradeItems.Length > 0)
                {
                    for (int i = 0; i < upgradeItems.Length; i++)
                    {
                        MedicineRef item = MedicineRef.Parse(upgradeItems[i]);
                        // A single item that MedicineRef.Parse rejects discards the whole
                        // configuration instead of being skipped.
                        if (item != null)
                        {
                            upgradeItemsArr.Add(item);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                else
                    return null;

                return new MasteryDataItems(algorithmArr, parametersArr, upgradeItemsArr);
            }
        }
        return null;
    }
}

/// <summary>
/// Mastery data for a mastery multiplier which has two separate values ('Threshold_Parameter_Min' and 'Threshold_Parameter_Max')
/// which determine the minimum and maximum level for which the multiplier is able to grow.
/// </summary>
public class MasteryDataMultiplier : MasteryData
{
    public MasteryDataMultiplier(float[] algorithmParameters, float[] parameters , int threshold_Parameter_Min, int threshold_Parameter_Max) : base(algorithmParameters, parameters)
    {
        this.Threshold_Parameter_Min = threshold_Parameter_Min;
        this.Threshold_Parameter_Max = threshold_Parameter_Max;
    }

    public int Threshold_Parameter_Min { get; private set; }
    public int Threshold_Parameter_Max { get; private set; }

    /// <summary>
    /// Needs at least five groups. Group 0 is never read; groups 1 and 2 are the float lists, and 3
    /// and 4 are the integer min and max thresholds. For example "x?1;2?3?1?5" gives [1, 2], [3],
    /// min 1 and max 5.
    /// </summary>
    public new static MasteryDataMultiplier Parse(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            string[] strParts = str.Split('?');
            if (strParts.Length > 4)
            {
                int threshold_Parameter_Min, threshold_Parameter_Max;
                string[] algorithmParams = strParts[1].Split(';');
                float[] algorithmArr;

                if (algorithmParams.Length > 0)
                {
                    algorithmArr = new float[algorithmParams.Length];
                    for (int i = 0; i < algorithmParams.Length; i++)
                    {
                        if (!float.TryParse(algorithmParams[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out algorithmArr[i]))
                        {
                            return null;
                        }
                    }
                }
                else
                    return null;

                string[] parameters = strParts[2].Split(';');
                float[] parametersArr;
                if (parameters.Length > 0)
                {
                    parametersArr = new float[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        if (!float.TryParse(parameters[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parametersArr[i]))
                        {
                            return null;
                        }
                    }
                }
                else
                    return null;

                // Thresholds must be whole numbers; a value such as "2.5" here returns null.
                if (!int.TryParse(strParts[3], out threshold_Parameter_Min))
                    return null;

                if (!int.TryParse(strParts[4], out threshold_Parameter_Max))
                    return null;        

                return new MasteryDataMultiplier(algorithmArr, parametersArr, threshold_Parameter_Min, threshold_Parameter_Max);
            }
        }
        return null;
    }
}
