/*
 * Renderers for the pieces of an upper garment, with one field for each sprite field of
 * ClothFrontTop, under the same names.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// Renderers that show the chosen upper garment.
    /// </summary>
    [Serializable]
    public struct ClothFrontTopSpriteRenderer
    {
        public SpriteRenderer top;
        public SpriteRenderer belly;
        /// <summary>
        /// This is separate from the hips renderer in ClothFrontDownSpriteRenderer.
        /// </summary>
        public SpriteRenderer hips;
        public SpriteRenderer upperArmL;
        public SpriteRenderer upperArmR;
        public SpriteRenderer lowerArmL;
        public SpriteRenderer lowerArmR;
    }
}
