/*
 * Builds per-building mastery configuration from strings split on '#' and '?', taken from the
 * bundle config when one is present and otherwise from a built-in table. One persistent instance
 * is kept, and the first GetMasterableConfigData call triggers a single load. That load keeps only
 * keys the hospital map has prefab info for and parses each value with MasterableConfigData. A
 * value that fails to parse is replaced by its built-in entry, parsed in default mode so that a
 * broken built-in entry yields null instead of another fallback.
 */
using System;
using System.Collections.Generic;
using Hospital;
using UnityEngine;

public class MasterySystemParser : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to wake; any later instance destroys itself.
    /// </summary>
    public static MasterySystemParser Instance;

    /// <summary>
    /// Null until the first lookup, then loaded once and never refreshed, so a bundle config that
    /// arrives after that first lookup is not picked up.
    /// </summary>
    Dictionary<string, MasterableConfigData> masterySystemConfigData;
    
    /// <summary>
    /// Built-in strings per key, used when the bundle config is null or empty and as the per-key
    /// fallback. Each value is split on '#': section 0 goes to MasteryData.Parse, section 1 goes to
    /// MasteryDataItems.Parse, and each later section starts with a MasterableMultiplierType name
    /// before its first '?'. The ScrubProductMaker row, for example, yields Time, Coin and Exp
    /// sections, while rows such as Massage carry only a Time section.
    /// </summary>
    Dictionary<string, string> defaultConfig = new() {
        { "ScrubProductMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(1);Special(2)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "NailProductMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(3);Special(4)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "BodyWrapsMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(4);Special(5)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "OilPress", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(5);Special(6)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "FacialCareProductMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(1);Special(2);Special(3)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "LeafGrinder", "1;2;3?4;6;8#1;1;2?1;2;3?Special(1);Special(3);Special(4)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "MakeupMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(1);Special(4);Special(5)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "WaxingProductsMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(1);Special(5);Special(6)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "SaunaProductMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(2);Special(3);Special(4)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "MicroscopeLab", "1;2;3?4;6;8#1;1;2?1;2;3?Special(2);Special(5);Special(6)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "HerbMill", "1;2;3?4;6;8#1;1;2?1;2;3?Special(4);Special(5);Special(6)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "FootProductMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(1);Special(6)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "HotTubProductMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(1);Special(5)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "HairProductMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(1);Special(4)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "AromaCandlesMaker", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(1);Special(4)#Time?0.9;0.8;-0.01?1;0.99;0.98?0?10#Coin?1.1;1.2;1.3?1;2;3?11?20#Exp?1.1;1.2;1.3?1;2;3?20?100" },
        { "Aromatherapy", "1;2;3?1;1;1#1;1;2?1;2;3?Special(0);Special(2);Special(3)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "Hairdresser", "1;2;3?1;1;1#1;1;2?1;2;3?Special(2);Special(4);Special(5)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?100" },
        { "FacialCare", "1;2;3?4;6;8#1;1;2?1;2;3?Special(3);Special(4);Special(5)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "MakeUpArtist", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(1);Special(3)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "HotTub", "1;2;3?4;6;8#1;1;2?1;2;3?Special(0);Special(2);Special(6)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "BodyWraps", "1;2;3?1;1;1#1;1;2?1;2;3?Special(0);Special(2);Special(3)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "FootSpa", "1;2;3?1;1;1#1;1;2?1;2;3?Special(0);Special(2);Special(3)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "Massage", "1;2;3?1;1;1#1;1;2?1;2;3?Special(0);Special(2);Special(3)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "NailArtist", "1;2;3?1;1;1#1;1;2?1;2;3?Special(0);Special(2);Special(3)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "Sauna", "1;2;3?1;1;1#1;1;2?1;2;3?Special(0);Special(2);Special(3)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "ScrubPeeling", "1;2;3?1;1;1#1;1;2?1;2;3?Special(0);Special(2);Special(3)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
        { "Waxing", "1;2;3?1;1;1#1;1;2?1;2;3?Special(0);Special(2);Special(3)#Time?0.9;0.8;-0.01?1;0.95;0.90?0?10" },
       
    };   

    /// <summary>
    /// DontDestroyOnLoad keeps the first instance across scene loads, and a duplicate is destroyed
    /// together with its GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns the parsed config for a key, loading all entries lazily on first use.
    /// </summary>
    public MasterableConfigData GetMasterableConfigData(string key) {
        if (masterySystemConfigData == null) {
            // Without a BundleManager or its config, null is passed, which selects the built-in
            // table.
            if (BundleManager.Instance == null || BundleManager.Instance.config == null) {
                LoadMasterySystemConfigData(null);
            } else {
                LoadMasterySystemConfigData(BundleManager.Instance.config.MasterySystemConfig);
            }
        }

        // An entry can exist yet hold null when both the given value and its built-in fallback
        // failed to parse, so the two cases are checked and logged separately.
        if (masterySystemConfigData.ContainsKey(key)) {
            if (masterySystemConfigData[key] != null) {
                return masterySystemConfigData[key];
            }
            Debug.LogError($"masterySystemConfigData value at key: {key} is null");
        } else {
            Debug.LogError("masterySystemConfigData does not contain key: " + key);
        }
        
        return null;
    }
    
    void LoadMasterySystemConfigData(Dictionary<string, string> config) {
        if (masterySystemConfigData != null) {
            masterySystemConfigData.Clear();    
        }
        
        masterySystemConfigData = new Dictionary<string, MasterableConfigData>();
        
        // An empty bundle config counts as absent. There is no merging, so keys missing from a
        // non-empty bundle config are not filled from the built-in table.
        if (config == null || config.Count == 0) {
            foreach (KeyValuePair<string,string> keyValuePair in defaultConfig) {
                // Keys without prefab info on the hospital map are skipped, so a later lookup for
                // them logs a missing key.
                if (HospitalAreasMapController.Map.GetPrefabInfo(keyValuePair.Key) != null) {
                    // Parsed with isDefault false even for built-in values, so a broken one gets
                    // one retry in default mode and then stores null.
                    masterySystemConfigData.Add(keyValuePair.Key, MasterableConfigData(keyValuePair.Key, keyValuePair.Value, false));
                }
            }
        } else {
            foreach (KeyValuePair<string,string> keyValuePair in config) {
                if (HospitalAreasMapController.Map.GetPrefabInfo(keyValuePair.Key) != null) {
                    masterySystemConfigData.Add(keyValuePair.Key, MasterableConfigData(keyValuePair.Key, keyValuePair.Value, false));
                }
            }
        }
        
    }
    
    /// <summary>
    /// Parses one config value. In non-default mode each failure logs and returns the built-in
    /// parse for the key; in default mode it logs and returns null, which ends the fallback chain.
    /// </summary>
    MasterableConfigData MasterableConfigData(string key, string value, bool isDefault = false) {
        if (string.IsNullOrEmpty(value)) {
            if (isDefault) {
                Debug.LogError($"DefaultConfig broken value at key: {key}");
                return null;
            }
            
            Debug.LogError($"Config broken value at key: {key}");
            return MasterableDefaultConfigData(key);
        }
            
        // A value without any '#' gives one section, so the upgrade check below falls back.
        string[] valueSplit = value.Split('#');
        
        // masteryLevelsData
        string masteryLevelsData = valueSplit[0];
        
        // Empty when the value begins with '#'.
        if (string.IsNullOrEmpty(masteryLevelsData)) {
            if (isDefault) {
                Debug.LogError($"DefaultConfig broken masteryLevelsData at key: {key}");
                return null;
            }
            Debug.LogError($"Config broken masteryLevelsData at key: {key}");
            return MasterableDefaultConfigData(key);
        }
        // masteryUpgradeData
        string masteryUpgradeData = valueSplit.Length > 1 ? valueSplit[1] : null;
        
        if (string.IsNullOrEmpty(masteryUpgradeData)) {
            if (isDefault) {
                Debug.LogError($"DefaultConfig broken masteryUpgradeData at key: {key}");
                return null;
            }
            Debug.LogError($"Config broken masteryUpgradeData at key: {key}");
            return MasterableDefaultConfigData(key);
        }
        
        // multipliersData
        Dictionary<MasterableMultiplierType, MasteryDataMultiplier> multiplierDatas = new();
        
        // Sections from index 2 on are multipliers, so a value with exactly two sections gives an
        // empty multiplier dictionary.
        for (int i = 2; i < valueSplit.Length; i++) {
            string multiplierData = valueSplit[i];
            
            // An empty section, from '##' or a trailing '#', counts as broken.
            if (string.IsNullOrEmpty(multiplierData)) {
                if (isDefault) {
                    Debug.LogError($"DefaultConfig broken multipliersData at key: {key}");
                    return null;
                }
                Debug.LogError($"Config broken multipliersData at key: {key}");
                return MasterableDefaultConfigData(key);
            }
            
            // The text before the first '?' must match a MasterableMultiplierType name exactly,
            // since Enum.IsDefined compares names case-sensitively; otherwise the section is
            // broken.
            string[] multiple = multiplierData.Split('?');

            if (multiple.Length > 0) {
                //Attribute
                #region Attribute_Parse
                if (!Enum.IsDefined(typeof(MasterableMultiplierType), multiple[0])) {
                    if (isDefault) {
                        Debug.LogError($"DefaultConfig broken multipliersData at key: {key}");
                        return null;
                    }
                    Debug.LogError($"Config broken multipliersData at key: {key}");
                    return MasterableDefaultConfigData(key);
                }

                MasterableMultiplierType masterableMultiplierType = (MasterableMultiplierType)Enum.Parse(typeof(MasterableMultiplierType), multiple[0]);
                #endregion

                // The whole section, type name included, is passed to MasteryDataMultiplier.Parse,
                // and a null result counts as broken.
                MasteryDataMultiplier masteryDataMultiplier = MasteryDataMultiplier.Parse(multiplierData);
                if (masteryDataMultiplier != null) {
                    // Dictionary.Add throws on a repeated key, so each multiplier type may appear
                    // only once per value.
                    multiplierDatas.Add(masterableMultiplierType, masteryDataMultiplier);
                } else {
                    if (isDefault) {
                        Debug.LogError($"DefaultConfig broken multipliersData at key: {key}");
                        return null;
                    }
                    Debug.LogError($"Config broken multipliersData at key: {key}");
                    return MasterableDefaultConfigData(key);
                }
            }
        }
        
        // The levels and upgrade sections are parsed only here, after every multiplier section has
        // passed.
        return new MasterableConfigData(
            MasteryData.Parse(masteryLevelsData),
            MasteryDataItems.Parse(masteryUpgradeData),
            multiplierDatas);
    }
    
    /// <summary>
    /// Looks up the built-in string for a key and parses it in default mode, returning null if the
    /// key is absent.
    /// </summary>
    MasterableConfigData MasterableDefaultConfigData(string key) {
        if (defaultConfig == null) {
            Debug.LogError($"DefaultConfig is null");
            return null;
        }
        
        if (!defaultConfig.ContainsKey(key)) {
            Debug.LogError($"DefaultConfig does not contain key: {key}");
            return null;
        }

        return MasterableConfigData(key, defaultConfig[key], true);
    }
}
