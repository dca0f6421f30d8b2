using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the sprite set and localized name term for each gift box type, looked up by BoxAssetsType.
/// </summary>
public class BoxAssetsDatabase : ScriptableObject
{
    #region properties

    [Serializable]
    public class BoxAssets
    {
        [Header("RibbonFront")]
        public Sprite  back_Image;
        public Sprite  bow_shadow_Image;
        public Sprite  bow_t_2_Image;
        public Sprite  bow_t_Image;

        [Header("Box")]
        public Sprite  box_back_Image;
        public Sprite  box_shadow_Image;
        public Sprite  box_t_Image;

        [Header("Type")]
        public BoxAssetsType boxType;

        [Header("CapClosed")]
        public Sprite cap_Image;

        [Header("Other")]
        public Sprite circle_Image;
        public Sprite knot_l_2_Image;
        public Sprite knot_l_Image;

        [Header("RibbonBack")]
        public Sprite knot_r_2_Image;
        public Sprite knot_r_Image;

        [Header("CapOpen")]
        public Sprite open_Image;

        public Sprite stripe_Image;
        public Sprite tail_l_2_Image;
        public Sprite tail_l_Image;
        public Sprite tail_r_2_Image;
        public Sprite tail_r_Image;

        [I2.Loc.TermsPopup] public string boxNameTerm = "-";
    }

    public enum BoxAssetsType
    {
        Default,
        Special,
        Chest,
        Story,
        Service2,
        Service3,

        TreasureChest,
        ConciergeBoxTier1,
        ConciergeBoxTier2,
        ConciergeBoxTier3
    }

    public List<BoxAssets> assets;

    #endregion

    /// <summary>
    /// Linear scan that returns the first entry whose boxType matches, so a duplicated type shadows
    /// later entries. Returns null when the list is null, empty or has no match.
    /// </summary>
    public BoxAssets GetBoxAssets(BoxAssetsType boxType)
    {
        if (assets != null && assets.Count > 0)
        {
            for (var i = 0; i < assets.Count; i++)
            {
                if (assets[i].boxType == boxType)
                {
                    return assets[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same first-match rule as GetBoxAssets; returns null, not the "-" default, when no entry
    /// matches.
    /// </summary>
    public string GetBoxNameTerm(BoxAssetsType boxType)
    {
        if (assets != null && assets.Count > 0)
        {
            for (var i = 0; i < assets.Count; i++)
            {
                if (assets[i].boxType == boxType)
                {
                    return assets[i].boxNameTerm;
                }
            }
        }
        return null;
    }
}
