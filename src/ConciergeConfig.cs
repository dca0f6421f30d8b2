using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same pattern as the gift wave config, but with its own key and expected field count.
/// </summary>
public class ConciergeConfig
{
    private const string CONCIERGE_PARAMETERS = "conciergeParameters";

    /// <summary>
    /// Grouped Field Amount.
    /// </summary>
    private const int GROUPED_PARAMETERS_FIELD_AMOUNT = 35;

    
    /// <summary>
    /// Loaded concierge values.
    /// </summary>
    public static ConciergeValue conciergeValues;

    public static void Initialize(Dictionary<string, object> parameters)
    {
        // On failure the error is only logged, and conciergeValues keeps its previous value.
        try
        {
            conciergeValues = ConciergeValue.Parse(parameters);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    public class ConciergeValue
    {
        private DeltaConfig.ParamsValueData conciergeData;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConciergeValue"/> class.
        /// </summary>
        /// <param name="conciergeData">Concierge data.</param>
        public ConciergeValue(DeltaConfig.ParamsValueData conciergeData)
        {
            this.conciergeData = conciergeData;
        }

        /// <summary>
        /// Gets the concierge data.
        /// </summary>
        /// <returns>The concierge data.</returns>
        public float[] GetConciergedData()
        {
            // Null only when constructed with null data. Parse never builds a wrapper around null.
            if (conciergeData == null)
            {
                return null;
            }

            return this.conciergeData.Parameters;
        }

        /// <summary>
        /// Parse the specified parameters.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public static ConciergeValue Parse(Dictionary<string, object> parameters)
        {
            // The conciergeParameters key must exist, or the parse throws. A null result from
            // ParamsValueData.Parse makes conciergeValues null.
            DeltaConfig.ParamsValueData conciergeData = DeltaConfig.ParamsValueData.Parse(
                parameters[CONCIERGE_PARAMETERS].ToString(),
                GROUPED_PARAMETERS_FIELD_AMOUNT);


            if (conciergeData != null)
            {
                return new ConciergeValue(conciergeData);
            }

            return null;
        }
    }
}
