/*
 * Serializable pair that links a Hospital.DiagRoomType value to a badge sprite.
 */
using System;
using UnityEngine;

namespace BadgeSystem
{
    [Serializable]
    public struct TreatmentRoomBadgeIcons
    {
        public Hospital.DiagRoomType diagRoom;
        public Sprite badge;
    }
}
