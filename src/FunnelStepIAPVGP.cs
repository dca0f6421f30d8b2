/// <summary>
/// Step names of the shop funnel (AnalyticsFunnel.IAPVGP).
/// The name is sent as the funnel step name, so renaming a member changes what reporting receives.
/// </summary>
public enum FunnelStepIAPVGP
{
    VGPOpen
}
