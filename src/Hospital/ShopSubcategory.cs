namespace Hospital
{
    /// <summary>
    /// Sections inside a shop tab. Default means no section; Sub3 is the stored-items section of
    /// the decorations tab.
    /// </summary>
    public enum ShopSubcategory
    {
        Default,
        Sub1,
        Sub2,
        Sub3
    }
}
