using Hospital;

/// <summary>
/// Carries the shop subcategory whose tab was opened.
/// </summary>
public class ShopSubTabOpenEventArgs : BaseNotificationEventArgs
{
    public readonly ShopSubcategory shopSubCategory;

    public ShopSubTabOpenEventArgs(ShopSubcategory shopSubCategory, string message = null) : base(message)
    {
        this.shopSubCategory = shopSubCategory;
    }
}
