using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// A hand seen from the back: the side view and the one turned to the viewer.
    /// </summary>
    [Serializable]
    public struct HandSet
    {
        public Sprite hand;
        public Sprite handEnFace;
    }
}
