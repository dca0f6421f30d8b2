using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// Renderers that show the chosen lower garment.
    /// </summary>
    [Serializable]
    public struct ClothFrontDownSpriteRenderer
    {
        public SpriteRenderer belt;
        public SpriteRenderer hips;
        public SpriteRenderer lowerLeg_L;
        public SpriteRenderer lowerLeg_R;
        public SpriteRenderer upperLeg_L;
        public SpriteRenderer upperLeg_R;
    }
}
