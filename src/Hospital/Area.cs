using System.Collections.Generic;
using UnityEngine;
using IsoEngine;

namespace Hospital
{
    /// <summary>
    /// Class defines single instance of Area in game.
    /// In this class are all meta-data needed for tiles, walls, windows and doors.
    /// </summary>
    [System.Serializable]
    public class Area : ScriptableObject
    {

        public int areaID;
        public string areaname;
        public Vector2i position;
        public Vector2i size;
        public ExpansionType expansionType = ExpansionType.Other;

        public List<int> windowPositions;
        public List<int> doorPositions;

        /// <summary>
        /// Defaults to -1, as do doorType and windowType, until a value is assigned.
        /// </summary>
        public int doorPosition = -1; // Position of door in wallNos 
        public int doorType = -1;
        /// <summary>
        /// Created with one element, so a fresh instance holds one path type rather than an empty
        /// array.
        /// </summary>
        public PathType[] doorPathTypes = new PathType[1];
        public List<ObstacleData> obstacles;

        public int windowType = -1; // type of all windows
        public Vector2 signOffset = Vector2.zero; // Local transform position of sign inside room
    }

    /// <summary>
    /// Fields description.
    /// ObstaclePrefabID - ID of obstacle prefab in PrefabsDatabase.
    /// SaveRotatableID - ID of objects that should not be randomly aligned (info saved in map file).
    /// </summary>
    [System.Serializable]
    public class ObstacleData
    {
        public Vector2i Position;
        public int ObstaclePrefabID;
        public string SaveRotatableID;
        public int Index;
    }
}
