
/*
 * Scroll manager that lists most-popular shop offers as their panel items.
 */
namespace MyBeautyFactory
{
    public class ShopMostPopularScrollPanelManager : AbstractScrollUIManager<MostPopularShopItemData, MostPopularShopItemPanelUI>
    {
    }
}
