/*
 * Turns flat server delta-config parameters into per-room client wave settings and answers lookups
 * on them. Initialize runs Parse over the whole dictionary and stores the result in the static
 * clientWavesConfigValues, which stays null until a parse succeeds. Parse routes each key by its
 * prefix, reads the rest of the key as a DiagRoomType name, and builds four dictionaries keyed by
 * room type. Interval and increment lookups both go through GetWaveDataForMinimumLevel. It picks a
 * level tier from the player's current level in GameState, then picks a value from that tier by
 * wave counter.
 */
using Hospital;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Config containing all data regarding client waves.
/// </summary>
public static class ClientWavesConfig
{
    /// <summary>
    /// Waves interval in seconds
    /// </summary>
    private const string WAVE_INTERVAL_VALUE = "waveIntervalValue_";

    /// <summary>
    /// Default multi usage room client count.
    /// </summary>
    private const string WAVE_DEFAULT_CLIENT_AMOUNT = "waveDefaultClientAmout_";

    /// <summary>
    /// Wave client count increment.
    /// </summary>
    private const string WAVE_INCREMENT_VALUE = "waveClientIncrementValue_";

    /// <summary>
    /// Wave increment div
    /// </summary>
    private const string WAVE_INCREMENT_DIV = "waveIncrementDiv_";

    /// <summary>
    /// Loaded client wave values.
    /// </summary>
    public static ClientWavesConfigValueData clientWavesConfigValues = null;

    /// <summary>
    /// Initialize the specified parameters.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    public static void Initialize(Dictionary<string, object> parameters)
    {
        // Any parse failure, such as an integer field holding "3.5", is only logged. The
        // previously stored values are kept, and on a first call the field stays null.
        try
        {
            clientWavesConfigValues = ClientWavesConfigValueData.Parse(parameters);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    /// <summary>
    /// Values that are stored after parsing the server delta config to get all data regarding client waves.
    /// </summary>
    public class ClientWavesConfigValueData
    {
        /// <summary>
        /// Per room, a list of level tiers, each with a Parameters array of interval seconds
        /// indexed by wave counter.
        /// </summary>
        private Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> intervals;

        private Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> caps;

        /// <summary>
        /// Same tier layout as intervals, but the values are client increments per wave.
        /// </summary>
        private Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> clientIncrementValues;

        /// <summary>
        /// Plain per-room integers, read without any level tiering.
        /// </summary>
        private Dictionary<Hospital.DiagRoomType, int> defaultClientValues;

        private Dictionary<Hospital.DiagRoomType, int> waveIncrementDiv;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientWavesConfigValueData"/> class.
        /// </summary>
        /// <param name="intervals"></param>
        /// <param name="clientIncrementValues"></param>
        /// <param name="defaultClientValues"></param>
        /// <param name="waveIncrementDivValues"></param>
        public ClientWavesConfigValueData(Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> intervals, Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> clientIncrementValues, Dictionary<Hospital.DiagRoomType, int> defaultClientValues, Dictionary<Hospital.DiagRoomType, int> waveIncrementDivValues)
        {
            // The dictionaries are stored as passed, not copied, so later changes the caller makes
            // to them show up in these lookups.
            this.intervals = intervals;
            this.defaultClientValues = defaultClientValues;
            this.clientIncrementValues = clientIncrementValues;
            this.waveIncrementDiv = waveIncrementDivValues;
        }

        #region Public methods

        /// <summary>
        /// Gets the amount of seconds before a new wave will be generated.
        /// </summary>
        /// <returns><c>true</c>, if wave interval was found, <c>false</c> otherwise.</returns>
        /// <param name="diagRoomType"></param>
        /// <param name="counter">Current idx counter.</param>
        /// <param name="value">Seconds value.</param>
        public bool GetWaveInterval(Hospital.DiagRoomType diagRoomType, int counter, out int value)
        {
            // Returns false with value 0 when no tier applies.
            return this.GetWaveDataForMinimumLevel(this.intervals, diagRoomType, counter, out value);
        }

        /// <summary>
        /// Gets the client increment value of a new wave.
        /// </summary>
        /// <returns><c>true</c>, if the increment value was found, <c>false</c> otherwise.</returns>
        /// <param name="diagRoomType"></param>
        /// <param name="counter">Current idx counter.</param>
        public bool GetWaveClientIncrementValue(Hospital.DiagRoomType diagRoomType, int counter, out int value)
        {
            return this.GetWaveDataForMinimumLevel(this.clientIncrementValues, diagRoomType, counter, out value);
        }

        /// <summary>
        /// Gets the default amount of clients.
        /// </summary>
        /// <returns>The default client amount.</returns>
        /// <param name="diagRoomType"></param>
        public int GetDefaultClientAmount(Hospital.DiagRoomType diagRoomType)
        {
            // -1 marks a room with no entry.
            if (this.defaultClientValues != null && this.defaultClientValues.ContainsKey(diagRoomType))
            {
                return this.defaultClientValues[diagRoomType];
            }

            return -1;
        }

        /// <summary>
        /// Gets the increment div for given diag room
        /// </summary>
        /// <param name="diagRoomType"></param>
        /// <returns></returns>
        public int GetIncrementDiv(Hospital.DiagRoomType diagRoomType)
        {
            if (this.waveIncrementDiv != null && this.waveIncrementDiv.ContainsKey(diagRoomType))
            {
                return this.waveIncrementDiv[diagRoomType];
            }

            // Falls back to 1 rather than -1, so callers can't tell a configured 1 from a missing
            // entry.
            return 1;
        }

        public bool HasSetIncrementDataForCurrentLevel(Hospital.DiagRoomType diagRoomType, int level)
        {
            if (this.clientIncrementValues != null && this.clientIncrementValues.ContainsKey(diagRoomType))
            {
                // Unlike the wave lookups, this needs a tier whose Level equals the given level
                // exactly. A lower tier that is already reached does not count: with tiers at 1
                // and 5, level 3 gives false.
                if (level >= 0)
                {
                    for (int i = 0; i < this.clientIncrementValues[diagRoomType].Count; i++)
                    {
                        if (this.clientIncrementValues[diagRoomType][i].Level == level)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private bool GetWaveDataForMinimumLevel(Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> data, Hospital.DiagRoomType diagRoomType, int counter, out int value)
        {
            if (data != null && data.ContainsKey(diagRoomType))
            {
                if (counter >= 0)
                {
                    // Index of the chosen tier; -1 means no tier is reached yet.
                    int fitLvlIdx = -1;

                    for (int i = 0; i < data[diagRoomType].Count; i++)
                    {
                        // Keeps overwriting, so the last entry in list order with Level ≤ current
                        // level wins. That is the highest reached tier only while the list is
                        // sorted by ascending level. Example: tiers at 1, 5 and 10 with level 7
                        // select the tier at 5.
                        if (data[diagRoomType][i].Level <= GameState.Get(false).actualLevel)
                        {
                            fitLvlIdx = i;
                        }
                    }

                    if (fitLvlIdx >= 0 && data[diagRoomType][fitLvlIdx].Parameters != null && data[diagRoomType][fitLvlIdx].Parameters.Length > 0)
                    {
                        // A counter past the end reuses the last value. With Parameters [30, 45,
                        // 60], counter 1 gives 45 and counter 4 gives 60. The cast truncates the
                        // float, so 45.9 becomes 45.
                        if (counter < data[diagRoomType][fitLvlIdx].Parameters.Length)
                        {
                            value = (int)data[diagRoomType][fitLvlIdx].Parameters[counter];
                        }
                        else
                        {
                            value = (int)data[diagRoomType][fitLvlIdx].Parameters[data[diagRoomType][fitLvlIdx].Parameters.Length - 1];
                        }

                        return true;
                    }
                }
            }

            // Reached for an unknown room, a negative counter, no reached tier or an empty
            // Parameters array.
            value = 0;
            return false;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Parse delta config data.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="parameters">Parameters.</param>
        public static ClientWavesConfigValueData Parse(Dictionary<string, object> parameters)
        {
            Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> intervals = new Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>>();
            Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>> clientIncrementValues = new Dictionary<Hospital.DiagRoomType, List<DeltaConfig.LevelParamsValueData>>();

            Dictionary<Hospital.DiagRoomType, int> defaultClientValues = new Dictionary<Hospital.DiagRoomType, int>();

            Dictionary<Hospital.DiagRoomType, int> waveIncrementDiv = new Dictionary<Hospital.DiagRoomType, int>();

            // Keys that match none of the four prefixes are ignored. So are keys whose suffix is
            // not an exact, case-sensitive DiagRoomType member name.
            foreach (KeyValuePair<string, object> item in parameters)
            {
                if (item.Key.StartsWith(WAVE_INTERVAL_VALUE))
                {
                    var strDiagRoomType = item.Key.Replace(WAVE_INTERVAL_VALUE, string.Empty);
                    if (Enum.IsDefined(typeof(Hospital.DiagRoomType), strDiagRoomType))
                    {
                        Hospital.DiagRoomType diagType = (Hospital.DiagRoomType)Enum.Parse(typeof(Hospital.DiagRoomType), strDiagRoomType);
                        var value = DeltaConfig.GetUnParsedLevelParamsValueList(item.Value.ToString());
                        // Rooms whose tier list comes back empty are left out, so any room present
                        // here has at least one tier.
                        if (value.Count > 0)
                        {
                            intervals.Add(diagType, value);
                        }
                    }
                }
                else if (item.Key.StartsWith(WAVE_INCREMENT_VALUE))
                {
                    var strDiagRoomType = item.Key.Replace(WAVE_INCREMENT_VALUE, string.Empty);
                    if (Enum.IsDefined(typeof(Hospital.DiagRoomType), strDiagRoomType))
                    {
                        Hospital.DiagRoomType diagType = (Hospital.DiagRoomType)Enum.Parse(typeof(Hospital.DiagRoomType), strDiagRoomType);
                        var value = DeltaConfig.GetUnParsedLevelParamsValueList(item.Value.ToString());
                        if (value.Count > 0)
                        {
                            clientIncrementValues.Add(diagType, value);
                        }
                    }
                }
                else if (item.Key.StartsWith(WAVE_DEFAULT_CLIENT_AMOUNT))
                {
                    var strDiagRoomType = item.Key.Replace(WAVE_DEFAULT_CLIENT_AMOUNT, string.Empty);

                    if (Enum.IsDefined(typeof(Hospital.DiagRoomType), strDiagRoomType))
                    {
                        Hospital.DiagRoomType roomType = (Hospital.DiagRoomType)Enum.Parse(typeof(Hospital.DiagRoomType), strDiagRoomType);
                        // int.Parse throws on non-integer text, which aborts the whole parse and
                        // lands in the catch in Initialize.
                        var value = int.Parse(item.Value.ToString());
                        defaultClientValues.Add(roomType, value);
                    }
                }
                else if (item.Key.StartsWith(WAVE_INCREMENT_DIV))
                {
                    var strRoomType = item.Key.Replace(WAVE_INCREMENT_DIV, string.Empty);

                    if (Enum.IsDefined(typeof(Hospital.DiagRoomType), strRoomType))
                    {
                        Hospital.DiagRoomType roomType = (Hospital.DiagRoomType)Enum.Parse(typeof(Hospital.DiagRoomType), strRoomType);
                        var value = int.Parse(item.Value.ToString());
                        waveIncrementDiv.Add(roomType, value);
                    }
                }
            }

            // Nothing checks that a room has all four kinds of entry; each getter handles a
            // missing room by itself.
            return new ClientWavesConfigValueData(intervals, clientIncrementValues, defaultClientValues, waveIncrementDiv);
        }

        #endregion
    }
}
