using System;
using UnityEngine;

namespace IsoEngine
{
    /// <summary>
    /// What a map prefab tells the engine about itself: its footprint in tiles and the point it
    /// turns around. SpotData describes a place where a character stands.
    /// </summary>
    [Serializable]
    public class IsoObjectPrefabData
    {
        /// <summary>
        /// A place inside an object where a character stands, in map tiles, with the way the
        /// character faces; isEmpty is cleared while a character holds it.
        /// </summary>
        [Serializable]
        public class SpotData
        {
            public int x;
            public int y;
            public Vector2 direction;
            public bool isEmpty = true;
        }

        public int tilesX = 1;
        public int tilesY = 1;
        public Vector2 rotationPoint;
    }
}
