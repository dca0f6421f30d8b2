/*
 * Serializable pair that links a badge background type to the sprite drawn for it.
 */
using System;
using UnityEngine;

namespace BadgeSystem
{
    [Serializable]
    public struct BadgeBackgroundSprites
    {
        public BadgeBackgroundTypes type;
        public Sprite background;
    }
}
