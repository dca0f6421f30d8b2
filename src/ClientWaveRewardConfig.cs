using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Client wave reward config.
/// </summary>
public static class ClientWaveRewardConfig
{
    /// <summary>
    /// The gift wave parameters key.
    /// </summary>
    private const string GIFT_RELAX_PARAMETERS = "giftWaveParameters";

    /// <summary>
    /// Grouped Field Amount.
    /// </summary>
    private const int GROUPED_PARAMETERS_FIELD_AMOUNT = 79;


    /// <summary>
    /// Loaded gift wave values.
    /// </summary>
    public static ClientWaveRewardValue giftValues;

    /// <summary>
    /// Initialize the specified parameters.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    public static void Initialize(Dictionary<string, object> parameters)
    {
        // On failure the error is only logged, and giftValues keeps its previous value.
        try
        {
            giftValues = ClientWaveRewardValue.Parse(parameters);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    public class ClientWaveRewardValue
    {
        private DeltaConfig.ParamsValueData giftWaveData;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientWaveRewardValue"/> class.
        /// </summary>
        /// <param name="giftWaveData">Gift wave data.</param>
        public ClientWaveRewardValue(DeltaConfig.ParamsValueData giftWaveData)
        {
            this.giftWaveData = giftWaveData;
        }

        /// <summary>
        /// Gets the wave reward data.
        /// </summary>
        /// <returns>The wave reward data.</returns>
        public float[] GetWaveRewardData()
        {
            // Null only when constructed with null data. Parse never builds a wrapper around null.
            if (giftWaveData == null)
            {
                return null;
            }

            return this.giftWaveData.Parameters;
        }

        /// <summary>
        /// Parse the specified parameters.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public static ClientWaveRewardValue Parse(Dictionary<string, object> parameters)
        {
            // The grouped parameter string must be present. The expected field count is passed to
            // ParamsValueData.Parse.
            DeltaConfig.ParamsValueData giftWaveData = DeltaConfig.ParamsValueData.Parse(
                parameters[GIFT_RELAX_PARAMETERS].ToString(),
                GROUPED_PARAMETERS_FIELD_AMOUNT);

            // A null parse result makes giftValues null rather than an empty wrapper.
            if (giftWaveData != null)
            {
                return new ClientWaveRewardValue(giftWaveData);
            }

            return null;
        }
    }
}
