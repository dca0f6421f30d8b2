/// <summary>
/// Which path led the player into the IAP shop. AnalyticsController.currentIAPFunnel holds the
/// latest one and the shop reports the matching funnel when it opens.
/// </summary>
public enum CurrentIAPFunnel
{
    VGP,
    PopUp,
    MissingResources,
    MissingDiamonds,
    Carousel
}
