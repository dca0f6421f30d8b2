/// <summary>
/// Step names of the IAP pop-up funnel (AnalyticsFunnel.IAPPopUp).
/// The name is sent as the funnel step name, so renaming a member changes what reporting receives.
/// </summary>
public enum FunnelStepIAPPopUp
{
    OpenIAPPopUp
}
