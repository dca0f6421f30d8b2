using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// One look variant of a body or face part: the sprite it shows on the character.
    /// </summary>
    [Serializable]
    public struct SpritesSet
    {
        public Sprite normalSprite;
    }
}
