/*
 * Parses slash-separated strings for twelve treatments from a parameter dictionary into a static
 * lookup from treatment tag to an int array. Initialize calls Parse, which calls
 * TreatmentRoomValueData.Parse once for each treatment key. A missing key throws; the exception is
 * caught and logged, and the previous config is kept. A string with the wrong number of parts
 * becomes null data instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class TreatmentRoomConfig 
{
    private const string TREATMENT_ROOM_CONFIG_AROMATHERAPY = "treatmentRoomConfigAromatherapy";
    private const string TREATMENT_ROOM_CONFIG_BODY_WRAPS = "treatmentRoomConfigBodyWraps";
    private const string TREATMENT_ROOM_CONFIG_FACIAL_CARE = "treatmentRoomConfigFacialCare";
    private const string TREATMENT_ROOM_CONFIG_FOOT_SPA = "treatmentRoomConfigFootSpa";
    private const string TREATMENT_ROOM_CONFIG_HAIRDRESSER = "treatmentRoomConfigHairdresser";
    private const string TREATMENT_ROOM_CONFIG_HOT_TUB = "treatmentRoomConfigHotTube";
    private const string TREATMENT_ROOM_CONFIG_MAKE_UP_ARTIST = "treatmentRoomConfigMakeUpArtists";
    private const string TREATMENT_ROOM_CONFIG_MASSAGE = "treatmentRoomConfigMassage";
    private const string TREATMENT_ROOM_CONFIG_NAIL_ARTIST = "treatmentRoomConfigNailArtist";
    private const string TREATMENT_ROOM_CONFIG_SAUNA = "treatmentRoomConfigSauna";
    private const string TREATMENT_ROOM_CONFIG_SCRUB_PEELING = "treatmentRoomConfigSrubPeeling";
    private const string TREATMENT_ROOM_CONFIG_WAXING = "treatmentRoomConfigWaxing";

    /// <summary>
    /// Each treatment string must split into exactly this many parts.
    /// </summary>
    private const int TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT = 3;

    /// <summary>
    /// Null until an Initialize call succeeds; a failed call leaves it unchanged.
    /// </summary>
    public static TreatmentRoomValueConfig treatmentRoomValueConfig;

    public static void Initialize(Dictionary<string,object> parameters)
    {
        try
        {
            treatmentRoomValueConfig = TreatmentRoomValueConfig.Parse(parameters);
        }
        catch(Exception exception)
        {
            Debug.LogError(exception.Message);
        }
    }
    public class TreatmentRoomValueConfig
    {
        /// <summary>
        /// The constructor replaces this empty initial dictionary with the parsed one.
        /// </summary>
        private Dictionary<string, TreatmentRoomValueData> treatmentsConfigs = new Dictionary<string, TreatmentRoomValueData>();

        public TreatmentRoomValueConfig(Dictionary<string, TreatmentRoomValueData> treatmentsConfigs)
        {
            this.treatmentsConfigs = treatmentsConfigs;
        }

        public static TreatmentRoomValueConfig Parse(Dictionary<string, object> parameters)
        {
            // The lookup keys are these short tags, not the parameter names. A null parameter
            // value throws on ToString, which Initialize catches.
            return new TreatmentRoomValueConfig(new Dictionary<string, TreatmentRoomValueData>
            {
                { "Aromatherapy",TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_AROMATHERAPY].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "BodyWraps", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_BODY_WRAPS].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "FacialCare", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_FACIAL_CARE].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "FootSpa", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_FOOT_SPA].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "Hairdresser", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_HAIRDRESSER].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "HotTub", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_HOT_TUB].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "MakeUpArtist", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_MAKE_UP_ARTIST].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "Massage", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_MASSAGE].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "NailArtist", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_NAIL_ARTIST].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "Sauna", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_SAUNA].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "ScrubPeeling", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_SCRUB_PEELING].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) },
                { "Waxing", TreatmentRoomValueData.Parse(parameters[TREATMENT_ROOM_CONFIG_WAXING].ToString(), TREATMENT_ROOM_CONFIG_PARAMS_AMOUNT) }
            });
        }

        /// <summary>
        /// Matching is case-sensitive under the default comparer. Example: "Sauna" finds its array,
        /// while "sauna" returns null.
        /// </summary>
        public int[] GetConfigForTreatment(string tag)
        {
            if (treatmentsConfigs.ContainsKey(tag))
                return treatmentsConfigs[tag].Parameters;
            else return null;
        }
    }

    public class TreatmentRoomValueData
    {
        public int[] Parameters { get; private set; }

        public TreatmentRoomValueData(int[] parameters)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// Example: "10/2.5/300" gives [10, 2, 300], because each part is read as float with
        /// Convert.ToSingle under the invariant culture and then truncated. A part that isn't a
        /// number throws.
        /// </summary>
        public static TreatmentRoomValueData Parse(string parsedData, int paramsAmount)
        {
            // A null or empty string returns null.
            if (!string.IsNullOrEmpty(parsedData))
            {
                string[] splitedData = parsedData.Split('/');
                // Example: "10/2" or "10/2/3/4" with paramsAmount 3 returns null.
                if(splitedData.Length == paramsAmount)
                {
                    int[] parameters = new int[splitedData.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        // The cast truncates toward zero, so "-2.5" gives -2.
                        parameters[i] = (int)Convert.ToSingle(splitedData[i], CultureInfo.InvariantCulture);
                    }
                    return new TreatmentRoomValueData(parameters);
                }
            }
            return null;
        }
    }
}
