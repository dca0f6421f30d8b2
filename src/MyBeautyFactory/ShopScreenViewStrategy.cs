/*
 * Base for shop screen layouts; each subclass implements SetView. ClearScreen gives a blank start
 * by hiding the back button, the subcategories panel, all three scrolls and both labels. Title,
 * close button and currency panels are left alone.
 */
namespace MyBeautyFactory
{
    public abstract class ShopScreenViewStrategy
    {
        public abstract void SetView(IShopScreenData shopScreenData, ShopScreenUI shopScreenUI);

        protected void ClearScreen(ShopScreenUI shopScreenUI)
        {
            shopScreenUI.SetBackButtonActive(false);
            shopScreenUI.SetSubcategoriesPanelActive(false);
            shopScreenUI.SetCategoriesScrollActive(false);
            shopScreenUI.SetMostPopularScrollActive(false);
            shopScreenUI.SetItemsScrollActive(false);
            shopScreenUI.SetMostPopularLabelActive(false);
            shopScreenUI.SetNothingStoredLabelActive(false);
        }
    }
}
