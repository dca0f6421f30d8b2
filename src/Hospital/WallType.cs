namespace Hospital
{
    /// <summary>
    /// The kind of wall drawn around an area (inside or outside face): none, a solid wall, or a
    /// low fence.
    /// </summary>
    public enum WallType
    {
        None,
        Wall,
        Fence
    }
}
