namespace Hospital
{
    /// <summary>
    /// The tool dragged from a table hover: the harvest tool, or a seed.
    /// </summary>
    public enum TableToolType
    {
        collect,
        seed
    }
}
