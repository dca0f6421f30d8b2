namespace Hospital
{
    /// <summary>
    /// Kind of obstacle, which decides the tool that removes it and the sound it makes.
    /// </summary>
    public enum ObstacleType
    {
        tree,
        rock,
        bush
    }
}
