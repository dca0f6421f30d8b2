/*
 * Serializable pair that links a sub-icon type to its sprite.
 */
using System;
using UnityEngine;

namespace BadgeSystem
{
    [Serializable]
    public struct BadgeSubIcon
    {
        public SubIconTypes subIconTypes;
        public Sprite icon;
    }
}
