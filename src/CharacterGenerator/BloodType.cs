namespace CharacterGenerator
{
    /// <summary>
    /// Blood types, shown as text through NewCharacterCreator.GetBloodTypeString (m minus, p plus).
    /// </summary>
    public enum BloodType
    {
        ABm,
        ABp,
        Am,
        Ap,
        Bm,
        Bp,
        Om,
        Op
    }
}
