namespace Hospital
{
    /// <summary>
    /// The four facings of a map object. Turning right steps North, East, South, West and back to
    /// North; the names are also the rotation token of a saved object.
    /// </summary>
    public enum Rotation
    {
        North = 0,
        East = 1,
        South = 2,
        West = 3
    }
}
