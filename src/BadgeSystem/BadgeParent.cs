/*
 * Kinds of object a badge can belong to; Default is -1, outside the 0-based range of the others.
 */
namespace BadgeSystem
{
    public enum BadgeParent
    {
        Default = -1,
        RelaxHut = 0,
        TreatmentRoom = 1,
        IncomeStations = 2,
        Storage = 3,
        Obstacle = 4,
    }
}
