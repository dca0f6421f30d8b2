
/*
 * Scroll manager that lists shop category data as ShopCategoryPanelUI items.
 */
namespace MyBeautyFactory
{
    public class ShopCategoriesScrollPanelManager : AbstractScrollUIManager<IShopCategoryData, ShopCategoryPanelUI>
    {
    }
}
