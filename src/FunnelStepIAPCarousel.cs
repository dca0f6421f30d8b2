/// <summary>
/// Step names of the offers carousel funnel (AnalyticsFunnel.Carousel).
/// The name is sent as the funnel step name, so renaming a member changes what reporting receives.
/// </summary>
public enum FunnelStepIAPCarousel
{
    CarouselOfferOpen
}
