namespace MyBeautyFactory
{
    /// <summary>
    /// The sex numbers of BaseCharacterInfo.Sex (CharacterGenerator.Sex) as the older customer
    /// card compares them.
    /// </summary>
    public static class CharacterSex
    {
        public const int female = (int)CharacterGenerator.Sex.Female;
        public const int male = (int)CharacterGenerator.Sex.Male;
    }
}
