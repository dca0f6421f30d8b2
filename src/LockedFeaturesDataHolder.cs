/*
 * Builds the unlock requirements for every LockedFeature. For each enum name it reads a string
 * property named "<feature>_Values" from the shared LockedFeaturesConfig values by reflection. It
 * parses that string into a wait time and a list of needed resources, then stores the result in
 * the caller's dictionary. A null or empty config string falls back to the built-in defaultData
 * table. Enum names must match the config property names exactly, because both the reflection
 * lookup and ToEnum are case-sensitive.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json; 
using System.Reflection;
using MyBeautyFactory;

public static class LockedFeaturesDataHolder
{
    /// <summary>
    /// Marks a coin cost. It is compared by exact string equality with the text before '+'.
    /// </summary>
    static string COIN = "c";
    /// <summary>
    /// Marks a diamond cost and is matched the same way as COIN.
    /// </summary>
    static string DIAMOND = "d";
    /// <summary>
    /// Joined to each feature name with an underscore to form the config property name; for
    /// example, relaxRoom3 becomes relaxRoom3_Values.
    /// </summary>
    static string PROPERTY_STRING = "Values";
#pragma warning disable
    /// <summary>
    /// Writes one entry per LockedFeature name into the given dictionary, adding missing keys and
    /// overwriting existing ones, so afterwards it has an entry for every enum name.
    /// </summary>
    public static void GetLockedFeaturesDataFromDelta(Dictionary<MyBeautyFactory.LockedFeature, UnlockableData> unlockableFeatureData)
    {
        if(LockedFeaturesConfig.LockedFeatureConfigValues == null)
        {
            // With no config loaded, this creates a value object from thirteen null arguments so
            // the reflection reads below have an instance to read from. Any property that then
            // comes back null or empty sends its feature to defaultData.
            LockedFeaturesConfig.LockedFeatureConfigValues = new LockedFeaturesConfig.LockedFeatureConfigValueData(null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        // Enum names drive the loop; each name is turned back into its enum value and also used to
        // build the property name.
        var names = System.Enum.GetNames(typeof(MyBeautyFactory.LockedFeature));
        foreach (string name in names)
        {
            MyBeautyFactory.LockedFeature feature = name.ToEnum<MyBeautyFactory.LockedFeature>();
            string propertyName = (feature.ToString() + "_" + PROPERTY_STRING);
            // If the data class has no property with that exact name, GetProperty returns null and
            // the GetValue call throws. The cast also requires the property's value to be a
            // string.
            var val = (string)typeof(LockedFeaturesConfig.LockedFeatureConfigValueData).GetProperty(propertyName).GetValue(LockedFeaturesConfig.LockedFeatureConfigValues, null);
            unlockableFeatureData[feature] = GetValues(feature, val);
        }
    }

    //expects string in format of "<waitTimeSeconds>@<cost1>+<costAmount>$<cost2>+<costAmount>...$<costn>+<costAmount>"
    //cost types are as follows "c" = coins , "d" = diamonds and "<medicineType>%<rarity>" for example "Special%0" for a special medicine with 0 rarity
    static UnlockableData GetValues(MyBeautyFactory.LockedFeature feature, string values)
    {
        // An empty or missing config string returns the defaultData entry. A feature absent from
        // that table makes the indexer throw KeyNotFoundException.
        if(string.IsNullOrEmpty(values))
        {
            //couldn't get it from Delta return default values
            return defaultData[feature];
        }

        // Example: "3600@c+500$Special%6+2" splits into "3600" and "c+500$Special%6+2", giving a
        // wait of 3600 and a cost of 500 coins plus 2 Special medicines of rarity 6. Text without
        // '@' leaves data[1] out of range and throws, and anything after a second '@' is ignored.
        string[] data = values.Split('@');
        // Convert.ToInt32 throws FormatException when the wait time is not a whole number.
        UnlockableData unlockable = new UnlockableData(System.Convert.ToInt32(data[0]), ParseNeededResources(data[1]));
        return unlockable;
    }

    /// <summary>
    /// Parses the part after '@': '$' separates resources and '+' separates each resource's type
    /// token from its amount. The resources keep their order in the returned list.
    /// </summary>
    public static List<NeededResource> ParseNeededResources(string data)
    {
        List<NeededResource> resourceList = new List<NeededResource>();

        // An empty string still splits into one empty token, which reaches the medicine branch and
        // throws, so the string needs at least one resource.
        string[] resources = data.Split('$');
        foreach(string eachRes in resources)
        {
            string[] resData = eachRes.Split('+');
            NeededResource res = new NeededResource();

            // Only the exact tokens "c" and "d" count as currencies. Any other token, including
            // one in another case such as "C", is read as a medicine.
            if (resData[0] == COIN)
            {
                res.resourceType = ResourceType.Coin;
            }
            else if (resData[0] == DIAMOND)
            {
                res.resourceType = ResourceType.Diamonds;
            }
            else
            {
                //Medicine
                res.resourceType = ResourceType.Medicine;
                // Example: "Special%0" gives MedicineType.Special with rarity 0. A token without
                // '%' leaves medicineData[1] out of range, and an unknown type name makes
                // Enum.Parse throw ArgumentException.
                string[] medicineData = resData[0].Split('%');
                res.medicine = new MedicineRef((MedicineType)ToEnum<MedicineType>(medicineData[0]), int.Parse(medicineData[1]));
            }
            // The amount comes from the text after the first '+'. A missing '+' throws
            // IndexOutOfRangeException, and a non-integer amount throws FormatException.
            res.amount = int.Parse(resData[1]); // amount
            resourceList.Add(res);
        }
        return resourceList;
    }

    // Dictionary of default values in case we couldn't get it from delta
    static Dictionary<MyBeautyFactory.LockedFeature, UnlockableData> defaultData = new Dictionary<MyBeautyFactory.LockedFeature, UnlockableData>()
    {
        {
        MyBeautyFactory.LockedFeature.relaxRoom3,
        new UnlockableData(180,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin )
            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.relaxRoom9,
        new UnlockableData(50400,
            new List<NeededResource>()
            {
                new NeededResource(1500,  ResourceType.Coin ) ,
                new NeededResource(1,  ResourceType.Medicine, new MedicineRef( MedicineType.Special, 6)  ) ,
                new NeededResource(1,  ResourceType.Medicine,  new MedicineRef(MedicineType.Special, 0)   )

            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.relaxRoom7,
        new UnlockableData(172800,
            new List<NeededResource>()
            {
                new NeededResource(10000,  ResourceType.Coin),
                new NeededResource(3,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 6)),
                new NeededResource(3,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 0)),
                new NeededResource(3,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 1))
            }
            )
        },


        {
        MyBeautyFactory.LockedFeature.bridge,
        new UnlockableData(212400,
            new List<NeededResource>()
            {
                new NeededResource(24000,  ResourceType.Coin) ,
                new NeededResource(5,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 2)),
                new NeededResource(5,  ResourceType.Medicine,  new MedicineRef(MedicineType.Special, 4)),
                new NeededResource(5,  ResourceType.Medicine,  new MedicineRef(MedicineType.Special, 8))

            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.clayZone,
        new UnlockableData(64800,
            new List<NeededResource>()
            {
                new NeededResource(2100,  ResourceType.Coin ) ,
                new NeededResource(1,  ResourceType.Medicine,  new MedicineRef(MedicineType.Special, 9)),
                new NeededResource(1,  ResourceType.Medicine,  new MedicineRef(MedicineType.Special, 7))

            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.saltZone,
        new UnlockableData(172800,
            new List<NeededResource>()
            {
                new NeededResource(52000,  ResourceType.Coin) ,
                new NeededResource(6,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 9)),
                new NeededResource(6,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 7)),
                new NeededResource(6,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 8))
            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.orchard,
        new UnlockableData(57600,
            new List<NeededResource>()
            {
                new NeededResource(3500,  ResourceType.Coin ) ,
                new NeededResource(3,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 9)),
                new NeededResource(3,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 7)),
                new NeededResource(3,  ResourceType.Medicine, new MedicineRef(MedicineType.Special, 5))

            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.incomeStation_green_bar,
        new UnlockableData(1800,
            new List<NeededResource>()
            )
        },

        {
        MyBeautyFactory.LockedFeature.incomeStation_coffee_kiosk,
        new UnlockableData(36000,
            new List<NeededResource>()
            {
                new NeededResource(27,  ResourceType.Diamonds )
            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.incomeStation_juice_bar,
        new UnlockableData(86400,
            new List<NeededResource>()
            {
                new NeededResource(39,  ResourceType.Diamonds )
            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.incomeStation_snack_bar,
        new UnlockableData(115200,
            new List<NeededResource>()
            {
                new NeededResource(85,  ResourceType.Diamonds )
            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.incomeStation_champagne_bar,
        new UnlockableData(129600,
            new List<NeededResource>()
            {
                new NeededResource(190,  ResourceType.Diamonds )
            }
            )
        },

        {
        MyBeautyFactory.LockedFeature.beautique,
        new UnlockableData(0,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
               }
            )
        },

        {
        MyBeautyFactory.LockedFeature.cosmeticStore,
        new UnlockableData(0,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
            }
            )
        },
        {
        MyBeautyFactory.LockedFeature.globalEvent,
        new UnlockableData(0,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
            }
            )
        },
        {
        MyBeautyFactory.LockedFeature.vip,
        new UnlockableData(0,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
            }
            )
        },
        {
        MyBeautyFactory.LockedFeature.yogaBeach,
        new UnlockableData(0,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
            }
            )
        },
        {
        MyBeautyFactory.LockedFeature.grandHotel,
        new UnlockableData(0,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
            }
            )
        },
        {
        MyBeautyFactory.LockedFeature.university,
        new UnlockableData(0,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
            }
            )
        },
        {
        MyBeautyFactory.LockedFeature.relaxRoom,
        new UnlockableData(0,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
            }
            )
        },
        {
        MyBeautyFactory.LockedFeature.incomeStation,
        new UnlockableData(0,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
            }
            )
        },
        {
        MyBeautyFactory.LockedFeature.concierge,
        new UnlockableData(5,
            new List<NeededResource>()
            {
                new NeededResource(0,  ResourceType.Coin ) ,
            }
            )
        },
    };

    #region static helper methods

    /// <summary>
    /// Extension method that parses a string into enum T by its exact, case-sensitive name. A
    /// numeric string such as "3" is also accepted as the underlying value, and an unknown name or
    /// a null string throws.
    /// </summary>
    public static T ToEnum<T>(this string featureNameEnum)
    {
        return (T)Enum.Parse(typeof(T), featureNameEnum, false);
    }

    /// <summary>
    /// Performs the same parse as ToEnum but is called as a plain static method; the two-argument
    /// Enum.Parse is case-sensitive as well.
    /// </summary>
    public static T ParseEnum<T>(string featureNameEnum)
    {
        return (T)Enum.Parse(typeof(T), featureNameEnum);
    }

    #endregion
}
