using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// Renderers that show the chosen shoes.
    /// </summary>
    [Serializable]
    public struct ShoesSpriteRenderer
    {
        public SpriteRenderer leftShoe;
        public SpriteRenderer rightShoe;
        public SpriteRenderer rightShoe_enFace;
    }
}
