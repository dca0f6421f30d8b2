using System;
using System.Collections.Generic;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// A hairstyle: the parts behind and in front of the face seen from the front, the hair seen
    /// from the back, and the eyebrows that go with it (CharacterLook.eyebrowsSet indexes them).
    /// </summary>
    [Serializable]
    public class HairSet
    {
        public SpritesSet standingFront_back;
        public SpritesSet standingFront_front;
        public Sprite standingBack_back;
        public List<SpritesSet> eyebrows = new List<SpritesSet>();
    }
}
