namespace Hospital
{
    /// <summary>
    /// Kind of plantation plot: an orchard tree, a sea salt field, a clay cliff or a garden plot.
    /// </summary>
    public enum FloraType
    {
        Tree,
        Salt,
        Clay,
        Garden
    }
}
