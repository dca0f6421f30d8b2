using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IsoEngine;

namespace Hospital
{
    /// <summary>
    /// Configuration (sizes, blocked areas, build/expand allowance) of all the possible hospital terrains (lobby, field, mud, sea, orchard, relaxspace)
    /// </summary>
    public class MapConfiguration : ScriptableObject
    {
        /// <summary>
        /// Areas blocked by fields mud sea relaxspace lobby
        /// </summary>
        public List<NotAvaiable> blockedArea;
        /// <summary>
        /// Doors which can't be placed in corridor
        /// </summary>

        public List<NotAvaiable> fakeWallDoorBlocker;
        /// <summary>
        /// Area Fields positions and sizes
        /// </summary>
        public Section Field;
        /// <summary>
        /// Size of the map
        /// </summary>
        public Vector2i MapSize;
        /// <summary>
        /// Area Mud positions and sizes
        /// </summary>
        public Section Mud;
        /// <summary>
        /// Area Sea positions and sizes
        /// </summary>

        public Section Sea;
        /// <summary>
        /// Area Lobby positions and sizes
        /// </summary>
        public Section Lobby;
        /// <summary>
        /// Area Orchard positions and sizes
        /// </summary>

        public Section Orchard;
        /// <summary>
        /// Area RelaxSpace positions and sizes
        /// </summary>
        public Section RelaxSpace;
        /// <summary>
        /// All static areas of hospital
        /// </summary>
        public List<Section> StaticAreas;

    }
    /// <summary>
    /// Special area which is not able to be built into hospital.
    /// </summary>
    [Serializable]
    public class NotAvaiable
    {
        /// <summary>
        /// Start of the unavailable rectangle; size gives its extent from this point.
        /// </summary>
        public Vector2i from;
        /// <summary>
        /// Path type this entry applies to. The same class fills both the blockedArea and
        /// fakeWallDoorBlocker lists.
        /// </summary>
        public PathType pathType;
        /// <summary>
        /// Extent measured from 'from', not an end coordinate.
        /// </summary>
        public Vector2i size;
    }
}
