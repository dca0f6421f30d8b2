using System;
using System.Collections.Generic;
using Hospital;

namespace IsoEngine
{
    /// <summary>
    /// How the walls of one rectangular area are built: the area's size, the wall kind inside
    /// and outside, the window and door prefab ids, and along which wall tiles the doors and
    /// windows stand (with the path kind each door serves).
    /// </summary>
    [Serializable]
    public class IsoWallData
    {
        public Vector2i position;
        public Vector2i size;
        public WallType innerWall;
        public WallType outerWall;
        public int innerWindowID;
        public int outerWindowID;
        public int doorID;
        public List<int> doorPositions;
        public List<int> windowPositions;
        public PathType[] doorPathTypes;

        public IsoWallData(Vector2i position, Vector2i size, WallType innerWall, WallType outerWall, int innerWindowID, int outerWindowID, int doorID, List<int> doorPositions, List<int> windowPositions, PathType[] doorPathTypes)
        {
            this.position = position;
            this.size = size;
            this.innerWall = innerWall;
            this.outerWall = outerWall;
            this.innerWindowID = innerWindowID;
            this.outerWindowID = outerWindowID;
            this.doorID = doorID;
            this.doorPositions = doorPositions ?? new List<int>();
            this.windowPositions = windowPositions ?? new List<int>();
            this.doorPathTypes = doorPathTypes ?? new PathType[0];
        }
    }
}
