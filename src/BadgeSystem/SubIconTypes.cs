/*
 * Sub-icon kinds, matched to sprites through BadgeSubIcon.subIconTypes.
 */
namespace BadgeSystem
{
    public enum SubIconTypes
    {
        Flower = 0,
        Checkmark = 1,
        Timer = 2,
        Story = 3,
    }
}
