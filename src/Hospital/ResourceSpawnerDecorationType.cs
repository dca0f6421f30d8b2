namespace Hospital
{
    /// <summary>
    /// What an income station spawns for the player to collect.
    /// </summary>
    public enum ResourceSpawnerDecorationType
    {
        Coin
    }
}
