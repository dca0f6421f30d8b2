using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// Front-view sprites of an upper garment.
    /// </summary>
    [Serializable]
    public struct ClothFrontTop
    {
        public Sprite top;
        public Sprite belly;
        public Sprite hips;
        public Sprite upperArmL;
        public Sprite upperArmR;
        public Sprite lowerArmL;
        public Sprite lowerArmR;
    }
}
