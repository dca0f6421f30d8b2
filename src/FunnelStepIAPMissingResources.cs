/// <summary>
/// Step names of the missing-resources funnel (AnalyticsFunnel.IAPMissingResources).
/// The name is sent as the funnel step name, so renaming a member changes what reporting receives.
/// </summary>
public enum FunnelStepIAPMissingResources
{
    OpenIAPPopUp
}
