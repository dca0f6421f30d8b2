/*
 * Background kinds a badge can use, matched to sprites through BadgeBackgroundSprites.type.
 */
namespace BadgeSystem
{
    public enum BadgeBackgroundTypes
    {
        Default = 0,
        SmallTalk = 1,
        LastSmallTalk = 2,
    }
}
