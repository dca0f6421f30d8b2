namespace Hospital
{
    /// <summary>
    /// Kind of plantation plot: an orchard tree, a sea salt field or a clay cliff.
    /// </summary>
    public enum FloraType
    {
        Tree,
        Salt,
        Clay
    }
}
