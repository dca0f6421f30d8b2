/*
 * Reads the small talk settings from a parameter dictionary into one static SmallTalkValueData.
 * Initialize must run before smallTalkValueData is read. Until a parse succeeds, the field stays
 * null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small talk config
/// </summary>
public class SmallTalkConfig
{
    /// <summary>
    /// Small talk buffor value
    /// </summary>
    private const string SMALL_TALK_BUFFOR = "smallTalkBuffor";
    private const string SMALL_TALK_INTERVAL_0 = "smallTalkInterval0";
    private const string SMALL_TALK_INTERVAL_1 = "smallTalkInterval1";
    private const string SMALL_TALK_INTERVAL_2 = "smallTalkInterval2";

    /// <summary>
    /// Small talk change interval value
    /// </summary>
    private const string SMALL_TALK_INTERVAL_CHANGE_VALUE = "smallTalkIntervalChangeValue";

    /// <summary>
    /// Small talk unlock level value
    /// </summary>
    private const string SMALL_TALK_UNLOCK_LEVEL = "smallTalkUnlockLevel";

    /// <summary>
    /// This is replaced as a whole on each successful Initialize; a failed Initialize keeps the
    /// previous value.
    /// </summary>
    public static SmallTalkValueData smallTalkValueData;

    public static void Initialize(Dictionary<string, object> parameters)
    {
        try 
        {
            // Any exception, such as KeyNotFoundException for a missing key or FormatException for
            // non-numeric text, is logged here and not rethrown.
            smallTalkValueData = SmallTalkValueData.Parse(parameters);
        }
        catch(Exception ex) 
        {
            Debug.LogError(ex.Message);
        }
    }

    /// <summary>
    /// Immutable from outside: every property has a private setter and is set only by the
    /// constructor.
    /// </summary>
    public class SmallTalkValueData
    {
        public SmallTalkValueData(int smallTalkBuffor,
                                  int smallTalkInterval0,
                                  int smallTalkInterval1,
                                  int smallTalkInterval2,
                                  int smallTalkIntervalChangeValue,
                                  int smallTalkUnlockLevel)
        {
            SmallTalkBuffor = smallTalkBuffor;
            SmallTalkInterval0 = smallTalkInterval0;
            SmallTalkInterval1 = smallTalkInterval1;
            SmallTalkInterval2 = smallTalkInterval2;
            this.smallTalkIntervalChangeValue = smallTalkIntervalChangeValue;
            this.smallTalkUnlockLevel = smallTalkUnlockLevel;
        }

        public int SmallTalkBuffor { get; private set; }
        public int SmallTalkInterval0 { get; private set; }
        public int SmallTalkInterval1 { get; private set; }
        public int SmallTalkInterval2 { get; private set; }
        public int smallTalkIntervalChangeValue { get; private set; }
        public int smallTalkUnlockLevel { get; private set; }

        /// <summary>
        /// All six keys are read in order, and the first failing one aborts the whole parse, so no
        /// partially filled object is ever returned.
        /// </summary>
        public static SmallTalkValueData Parse(Dictionary<string, object> parameters)
        {
            // Each value goes through float and is truncated toward zero, so 12.7 becomes 12 and
            // "3" becomes 3. A null value gives 0, and integers above 16777216 may be rounded in
            // the float step.
            int smallTalkBuffor = (int)System.Convert.ToSingle(parameters[SMALL_TALK_BUFFOR]);
            int smallTalkInterval0 = (int)System.Convert.ToSingle(parameters[SMALL_TALK_INTERVAL_0]);
            int smallTalkInterval1 = (int)System.Convert.ToSingle(parameters[SMALL_TALK_INTERVAL_1]);
            int smallTalkInterval2 = (int)System.Convert.ToSingle(parameters[SMALL_TALK_INTERVAL_2]);
            int smallTalkIntervalChangeValue = (int)System.Convert.ToSingle(parameters[SMALL_TALK_INTERVAL_CHANGE_VALUE]);
            int smallTalkUnlockLevel = (int)System.Convert.ToSingle(parameters[SMALL_TALK_UNLOCK_LEVEL]);

            return new SmallTalkValueData(smallTalkBuffor,
                                          smallTalkInterval0,
                                          smallTalkInterval1,
                                          smallTalkInterval2,
                                          smallTalkIntervalChangeValue,
                                          smallTalkUnlockLevel);
        }
    }
}
