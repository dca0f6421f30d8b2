namespace Hospital
{
    /// <summary>
    /// The terrains of the spa map, each with its own section in the map configuration and its
    /// own list of objects in the save.
    /// </summary>
    public enum HospitalArea
    {
        Field,
        Lobby,
        Mud,
        Sea,
        Orchard,
        RelaxSpace
    }
}
