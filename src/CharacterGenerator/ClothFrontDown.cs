using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// Front-view sprites of a lower garment.
    /// </summary>
    [Serializable]
    public struct ClothFrontDown
    {
        public Sprite belt;
        public Sprite hips;
        public Sprite lowerLeg_L;
        public Sprite lowerLeg_R;
        public Sprite upperLeg_L;
        public Sprite upperLeg_R;
    }
}
