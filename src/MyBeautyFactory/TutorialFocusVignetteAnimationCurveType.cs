/*
 * Curve presets for the tutorial focus vignette animation: linear, plus three bounce sizes and
 * three scale sizes.
 */
namespace MyBeautyFactory
{
    public enum TutorialFocusVignetteAnimationCurveType
    {
        Linear,
        SmallBounce,
        MediumBounce,
        LargeBounce,
        SmallScale,
        MediumScale,
        LargeScale
    }
}
