/// <summary>
/// Tooltip content kinds numbered 0 to 12 without gaps. MedicineDescription, value 0, is what an
/// unset field holds.
/// </summary>
public enum ToolTipType
{
    MedicineDescription = 0,
    SpecialItemDescription = 1,
    PlantItemDescription = 2,
    BaseElixirDescription = 3,
    PlainTextDescription = 4,
    SowingProductionDescription = 5,
    ClientCardTreamentDescription = 6,
    UnlockOnLevelDescription = 7,
    PrerequisiteDescription = 8,
    ClientsInfoDescription = 9,
    TreatmentTypeDescription = 10,
    EnhancementDescription = 11,
    TestType = 12,
}
