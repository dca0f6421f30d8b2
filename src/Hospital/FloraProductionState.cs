namespace Hospital
{
    /// <summary>
    /// Stage of a plantation plot: growing, ready to harvest, spent (to clear or to ask help for),
    /// waiting for a friend's help, or cleared and waiting to be seeded. Saved by name.
    /// </summary>
    public enum FloraProductionState
    {
        producing,
        waitingForUser,
        waitingForRenew,
        waitingForHelp,
        buildInitilizeHover
    }
}
