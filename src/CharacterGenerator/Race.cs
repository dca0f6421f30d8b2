namespace CharacterGenerator
{
    /// <summary>
    /// Race of a character: picks the name lists and the race-dependent sprites. The number is
    /// what BaseCharacterInfo.Race stores. The last value is never drawn for a random client.
    /// </summary>
    public enum Race
    {
        Default,
        Black,
        Other
    }
}
