namespace SimpleUI
{
    /// <summary>
    /// One slot of an ActionBarData. The bar's slots are made empty and filled by whoever builds
    /// the bar.
    /// </summary>
    public class ActionBarEntry
    {
    }
}
