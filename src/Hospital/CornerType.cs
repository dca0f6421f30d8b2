namespace Hospital
{
    /// <summary>
    /// The shape of a wall top where walls meet: a two-way corner facing left, right, up or down,
    /// a three-way joint missing one side, or a four-way crossing.
    /// </summary>
    public enum CornerType
    {
        cornerLeft,
        cornerRight,
        cornerTop,
        cornerBotton,
        tripleNoNorth,
        tripleNoSouth,
        tripleNoWest,
        tripleNoEast,
        quadruple
    }
}
