/*
 * Reads the tip reward multiplier from a parameter dictionary into the static tipValues. If the
 * key is missing or the value can't be converted to float, the exception is caught and logged, and
 * tipValues keeps its earlier value, which is null if no earlier call succeeded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TipConfig
{
    private const string TIP_REWARD_MULTIPLIER = "tipRewardMultiplier";
    public static TipConfigValueData tipValues;

    public static void Initialize(Dictionary<string, object> parameters)
    {
        try
        {
            tipValues = TipConfigValueData.Parse(parameters);
        }
        catch(Exception exception)
        {
            Debug.LogError(exception.Message);
        }
    }
    public class TipConfigValueData
    {
        public float TipRewardMultiplier { get; private set; }

        public TipConfigValueData(float tipRewardMultiplier)
        {
            TipRewardMultiplier = tipRewardMultiplier;
        }

        public static TipConfigValueData Parse(Dictionary<string,object> parameters)
        {
            // Convert.ToSingle accepts numeric values directly and parses strings using the
            // current culture.
            return new TipConfigValueData(Convert.ToSingle(parameters[TIP_REWARD_MULTIPLIER]));
        }
    }
}
