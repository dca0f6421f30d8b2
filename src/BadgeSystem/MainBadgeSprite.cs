/*
 * Serializable entry tying a badge icon type to its sprite plus a scale and a rotation vector.
 */
using System;
using UnityEngine;

namespace BadgeSystem
{
    [Serializable]
    public struct MainBadgeSprite
    {
        public BadgeIconTypes badgeIconType;
        public Sprite badge;
        public Vector3 scale;
        public Vector3 rotate;
    }
}
