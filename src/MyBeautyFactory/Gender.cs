namespace MyBeautyFactory
{
    /// <summary>
    /// The sex numbers of BaseCharacterInfo.Sex (CharacterGenerator.Sex) as the older client card
    /// compares them.
    /// </summary>
    public static class Gender
    {
        public const int Female = (int)CharacterGenerator.Sex.Female;
        public const int Male = (int)CharacterGenerator.Sex.Male;
    }
}
