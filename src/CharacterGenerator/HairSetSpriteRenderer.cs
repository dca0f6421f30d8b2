using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// Renderers that show the chosen hairstyle and its eyebrows.
    /// </summary>
    [Serializable]
    public struct HairSetSpriteRenderer
    {
        public SpriteRenderer back;
        public SpriteRenderer front;
        public SpriteRenderer eyebrows;
    }
}
