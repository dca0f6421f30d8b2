namespace Hospital
{
    /// <summary>
    /// What a mastery level multiplies. The names are read from the mastery config text.
    /// </summary>
    public enum MasterableMultiplierType
    {
        Time,
        Coin,
        Exp
    }
}
