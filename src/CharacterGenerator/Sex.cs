namespace CharacterGenerator
{
    /// <summary>
    /// Sex of a character. The number is what BaseCharacterInfo.Sex stores and the saved BIO
    /// holds, so Female stays 0 and Male 1.
    /// </summary>
    public enum Sex
    {
        Female,
        Male
    }
}
