namespace Hospital
{
    /// <summary>
    /// How a drag ends: the object stays where it was dropped, or goes back to where it came from
    /// (a new object from the shop is discarded).
    /// </summary>
    public enum StopDraggingType
    {
        AcceptPosition,
        RejectPosition
    }
}
