/// <summary>
/// Step names of the billboard ad funnel (AnalyticsFunnel.BillboardAd).
/// The name is sent as the funnel step name, so renaming a member changes what reporting receives.
/// </summary>
public enum FunnelStepBillboardAd
{
    WatchVideoClicked
}
