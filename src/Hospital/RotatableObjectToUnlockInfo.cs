namespace Hospital
{
    /// <summary>
    /// Info of a locked map object (a wrapped gate, a bridge): how it opens, how long it builds
    /// when it builds, the experience it gives and where its hover sits.
    /// </summary>
    public class RotatableObjectToUnlockInfo : ShopRoomInfo
    {
        public RotatableToUnlockType RotatableToUnlockType;
        public int BuildTimeSeconds;
        public int ExpForUnlocking;
        /// <summary>
        /// Tiles the hover sits beyond the object's footprint, on both axes.
        /// </summary>
        public float HoverTileOffset;
    }
}
