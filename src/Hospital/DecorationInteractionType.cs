namespace Hospital
{
    /// <summary>
    /// How clients use a decoration when they pass it.
    /// </summary>
    public enum DecorationInteractionType
    {
        None,
        Look,
        Sit,
        Stand
    }
}
