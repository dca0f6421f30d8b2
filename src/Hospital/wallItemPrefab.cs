using System;

namespace Hospital
{
    /// <summary>
    /// One piece of a long wall, the element of LongWallItemPrefab.list. Nothing in the game reads a
    /// piece's data, so it carries none.
    /// </summary>
    [Serializable]
    public class wallItemPrefab
    {
    }
}
