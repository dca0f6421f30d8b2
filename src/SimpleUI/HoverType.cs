/*
 * Hover kinds; None sits fourth with value 3, so Building, not None, is the zero default.
 */
namespace SimpleUI
{
    public enum HoverType
    {
        Building,
        Production,
        RemoveObstacle,
        None,
        RotatableToUnlockHover,
        ExpandBuildingHover,
        Enhanced,
        FloraProductionHover,
        UnlockingFeature
    }
}
