namespace Hospital
{
    /// <summary>
    /// A tool used on a plantation plot; the plot's Cultivate and HelpAsk take one optionally.
    /// </summary>
    public class FloraTool
    {
    }
}
