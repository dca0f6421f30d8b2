using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// A pair of shoes. The side views both use the left sprite; the right one is the shoe turned
    /// to the viewer.
    /// </summary>
    [Serializable]
    public struct Shoes
    {
        public Sprite leftShoe;
        public Sprite rightShoe;
    }
}
