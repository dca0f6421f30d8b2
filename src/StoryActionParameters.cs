/// <summary>
/// Wildcard string constants for story actions, one each for categories such as coins, diamonds,
/// decorations, obstacles and rooms. Being const, their values are compiled into the code that uses
/// them, so changing one means rebuilding every caller.
/// </summary>
public static class StoryActionParameters
{
    public const string AnyCoinSource = "ANY_COIN_SOURCE";
    public const string AnyDiamondSource = "ANY_DIAMOND_SOURCE";
    public const string AnyDecoration = "ANY_DECORATION";
    public const string AnyObstacle = "ANY_OBSTACLE";
    public const string AnyTreatmentRoom = "ANY_TREATMENT_ROOM";
    public const string AnyProductionBuilding = "ANY_PRODUCTION_BUILDING";
    public const string AnyIncomeStation = "ANY_INCOME_STATION";
    public const string AnyRelaxRoom = "ANY_RELAX_ROOM";
    public const string AnyItem = "ANY_ITEM";
}
