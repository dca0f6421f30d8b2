using System;
using System.Collections.Generic;

namespace Hospital
{
    /// <summary>
    /// One terrain of the map configuration: the areas that are open from the start, the areas
    /// that can be bought, and the walls drawn inside and outside them.
    /// </summary>
    [Serializable]
    public class Section
    {
        public List<Area> defaultAreas = new List<Area>();
        public List<Area> areas = new List<Area>();
        public WallType wallType;
        public WallType outsideWallType;
    }
}
