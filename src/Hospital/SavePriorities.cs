namespace Hospital
{
    /// <summary>
    /// Why the game asks to be saved soon. The value is how many seconds the save may wait, so a
    /// change the player would hate to lose is written sooner.
    /// </summary>
    public enum SavePriorities
    {
        PlantationSeeded = 2
    }
}
