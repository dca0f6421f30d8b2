namespace Hospital
{
    /// <summary>
    /// Which kind of walk a route or a door serves: the ordinary walk between places, or the
    /// way out of the spa to the exit.
    /// </summary>
    public enum PathType
    {
        Default,
        GoHomePath
    }
}
