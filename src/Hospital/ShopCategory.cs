namespace Hospital
{
    /// <summary>
    /// Top-level shop tabs. Cat1 holds the buildings, Cat2 the production machines and Cat3 the
    /// decorations (the only one with a stored-items section and a growing price).
    /// </summary>
    public enum ShopCategory
    {
        Cat1,
        Cat2,
        Cat3
    }
}
