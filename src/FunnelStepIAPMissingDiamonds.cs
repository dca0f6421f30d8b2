/// <summary>
/// Step names of the missing-diamonds funnel (AnalyticsFunnel.IAPMissingDiamonds).
/// The name is sent as the funnel step name, so renaming a member changes what reporting receives.
/// </summary>
public enum FunnelStepIAPMissingDiamonds
{
    OpenIAPPopUp
}
