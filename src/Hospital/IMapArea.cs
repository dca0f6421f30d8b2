namespace Hospital
{
    /// <summary>
    /// A piece of the map the player can buy: its id, what kind of ground it opens, and how long
    /// opening it takes and still has to go.
    /// </summary>
    public interface IMapArea
    {
        int GetID();

        ExpansionType GetExpansionType();

        /// <summary>
        /// Seconds the opening takes in all.
        /// </summary>
        float GetUnlockingTime();

        /// <summary>
        /// Seconds left until the area is open; the whole time while it is not being opened, 0
        /// once open.
        /// </summary>
        float GetUnlockingTimLeft();
    }
}
