using System;

namespace Hospital
{
    /// <summary>
    /// One placeable item as the map knows it: its shop info, which carries the tag, the prefab
    /// for each facing and the controller type the object is built with.
    /// </summary>
    [Serializable]
    public class Rotations
    {
        public ShopRoomInfo infos;
    }
}
