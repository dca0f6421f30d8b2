namespace Hospital
{
    /// <summary>
    /// Tool offered on the plantation hover: seed a cleared plot, harvest a ready one, clear a
    /// spent one with its cultivation item, ask friends for help, or clear it by watching an ad.
    /// </summary>
    public enum FloraToolType
    {
        seed,
        collect,
        renew,
        help,
        watch_ad
    }
}
