/// <summary>
/// The extra analytics data an offer card may attach to its purchase report (OfferCard
/// GetAnalyticData). Every card in the game answers null, so the base carries nothing of its own.
/// </summary>
public class BaseAnalyticParams
{
}
