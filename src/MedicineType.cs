/// <summary>
/// Medicine categories numbered 0 to 18 without gaps; an unset MedicineType field reads as
/// BaseElixir.
/// </summary>
public enum MedicineType
{
    BaseElixir = 0,
    Syrop = 1,
    NoseDrops = 2,
    EyeDrops = 3,
    Capsule = 4,
    Pill = 5,
    FizzyTab = 6,
    InhaleMist = 7,
    Shot = 8,
    Extract = 9,
    Drips = 10,
    Jelly = 11,
    Balm = 12,
    AdvancedElixir = 13,
    BasePlant = 14,
    Special = 15,
    Fake = 16,
    Bacteria = 17,
    Enhanced = 18,
}
