/*
 * Lockable features with explicit integer values, and a serializable map from a feature to its
 * localization keys.
 */
using I2.Loc;
using System;

namespace MyBeautyFactory
{
    /// <summary>
    /// Explicit numbers keep the existing values fixed if members are inserted or reordered.
    /// </summary>
    public enum LockedFeature
    {
        beautique = 0,
        clayZone = 1,
        cosmeticStore = 2,
        globalEvent = 3,
        saltZone = 4,
        vip =5,
        yogaBeach = 6,
        grandHotel = 7,
        university  = 8,
        orchard = 9,
        relaxRoom = 10,
        incomeStation = 11,
        bridge = 12,

        relaxRoom3 = 13,
        relaxRoom9 = 14,
        relaxRoom7 = 15,

        incomeStation_champagne_bar =16,
        incomeStation_coffee_kiosk = 17,
        incomeStation_green_bar = 18,
        incomeStation_juice_bar = 19,
        incomeStation_snack_bar = 20,

        concierge = 21
    }

    /// <summary>
    /// Links a feature to its name and description term keys, which are picked in the inspector via
    /// TermsPopup.
    /// </summary>
    [Serializable]
    public struct LockedFeatureTitleMaper
    {
        public LockedFeature lockedFeature;
        [TermsPopup] public string lockedFeatureNameKey;
        [TermsPopup] public string lockedFeatureDescriptionKey;
    }
}
