/*
 * A ScriptableObject table of badge sprites filled in the inspector. Each getter scans its list in
 * order and returns the first entry whose key matches. With no match it returns null for sprites,
 * Vector3.one for scale and Vector3.zero for rotation. The icon sprite, scale and rotation all
 * come from the same _mainBadgeSprites entries, looked up by the same BadgeIconTypes key.
 */
using System.Collections.Generic;
using Hospital;
using UnityEngine;
using UnityEngine.Serialization;

namespace BadgeSystem
{
    // Used to collect badge images in inspector
    public class BadgeSystemData : ScriptableObject
    {
        [SerializeField] private List<BadgeBackgroundSprites> _badgeBackgrounds;
        [SerializeField] private List<TreatmentRoomBadgeIcons> _treatmentRoomBadges;
        /// <summary>
        /// FormerlySerializedAs lets Unity load data saved under the old field name
        /// "_relaxHutBadges" into this list.
        /// </summary>
        [FormerlySerializedAs("_relaxHutBadges")] [SerializeField] private List<MainBadgeSprite> _mainBadgeSprites;
        [SerializeField] private List<BadgeSubIcon> _subIcons;

        /// <summary>
        /// A duplicate type never wins over an earlier entry, and a missing type yields null.
        /// </summary>
        public Sprite GetBadgeBackground(BadgeBackgroundTypes type)
        {
            foreach (var badgeBackground in _badgeBackgrounds)
            {
                if (badgeBackground.type == type)
                {
                    return badgeBackground.background;
                }
            }

            return null;
        }

        public Sprite GetBadgeIcon(BadgeIconTypes badgeIconTypes)
        {
            foreach (var relaxHutBadge in _mainBadgeSprites)
            {
                if (relaxHutBadge.badgeIconType == badgeIconTypes)
                {
                    return relaxHutBadge.badge;
                }
            }
        
            return null;
        }

        /// <summary>
        /// Unmatched icons fall back to unit scale, which leaves their size unchanged.
        /// </summary>
        public Vector3 GetBadgeIconScale(BadgeIconTypes badgeIconTypes)
        {
            foreach (var relaxHutBadge in _mainBadgeSprites)
            {
                if (relaxHutBadge.badgeIconType == badgeIconTypes)
                {
                    return relaxHutBadge.scale;
                }
            }
        
            return Vector3.one;
        }
        /// <summary>
        /// Unmatched icons fall back to no rotation.
        /// </summary>
        public Vector3 GetBadgeIconRotate(BadgeIconTypes badgeIconTypes)
        {
            foreach (var relaxHutBadge in _mainBadgeSprites)
            {
                if (relaxHutBadge.badgeIconType == badgeIconTypes)
                {
                    return relaxHutBadge.rotate;
                }
            }
        
            return Vector3.zero;
        }

        /// <summary>
        /// Keyed by diagnostic room type; a missing entry yields null.
        /// </summary>
        public Sprite GetTreatmentRoomBadge(DiagRoomType diagRoomType)
        {
            foreach (var treatmentRoomBadge in _treatmentRoomBadges)
            {
                if (treatmentRoomBadge.diagRoom == diagRoomType)
                {
                    return treatmentRoomBadge.badge;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when no sub icon of that type is listed.
        /// </summary>
        public Sprite GetBadgeSubIcon(SubIconTypes subIconTypes)
        {
            foreach (var subIcon in _subIcons)
            {
                if (subIcon.subIconTypes == subIconTypes)
                {
                    return subIcon.icon;
                }
            }

            return null;
        }
    }
}
