using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timers of the premium huts config: how many seconds before a wave's clients arrive the
/// next-wave ad is offered.
/// </summary>
public static class RelaxHutTimersConfig
{
    private const string NEXT_WAVE_AD_DURATION = "nextWaveAdDuration";

    /// <summary>
    /// Null until a config arrived; readers then take their own default.
    /// </summary>
    public static TimersValueData timersValues;

    /// <summary>
    /// A missing or non-numeric key is logged and timersValues keeps its previous value.
    /// </summary>
    public static void Initialize(Dictionary<string, object> parameters)
    {
        try
        {
            timersValues = TimersValueData.Parse(parameters);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    public class TimersValueData
    {
        public TimersValueData(int nextWaveAdDuration)
        {
            NextWaveAdDuration = nextWaveAdDuration;
        }

        /// <summary>
        /// Seconds before the next wave during which its ad may be watched.
        /// </summary>
        public int NextWaveAdDuration { get; private set; }

        public static TimersValueData Parse(Dictionary<string, object> parameters)
        {
            // Through float first, so a value sent as a float or a string parses too.
            int nextWaveAdDuration = (int)Convert.ToSingle(parameters[NEXT_WAVE_AD_DURATION]);
            return new TimersValueData(nextWaveAdDuration);
        }
    }
}
