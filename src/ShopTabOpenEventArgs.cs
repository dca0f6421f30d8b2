using Hospital;

/// <summary>
/// Carries the shop category whose tab was opened.
/// </summary>
public class ShopTabOpenEventArgs : BaseNotificationEventArgs
{
    public readonly ShopCategory shopCategory;

    public ShopTabOpenEventArgs(ShopCategory shopCategory, string message = null) : base(message)
    {
        this.shopCategory = shopCategory;
    }
}
