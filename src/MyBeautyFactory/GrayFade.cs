namespace MyBeautyFactory
{
    /// <summary>
    /// The gray fade behind the older service popup: how far, in pixels, its gradient reaches
    /// from the popup's edge.
    /// </summary>
    public static class GrayFade
    {
        public static float FadeGradientRange { get; private set; }

        public static void SetFadeGradientRange(float range)
        {
            FadeGradientRange = range < 0f ? 0f : range;
        }
    }
}
