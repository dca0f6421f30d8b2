
/*
 * Shows the decorations layout of the shop screen from DecorationsShopScreenData: title, close and
 * back callbacks, back button, subcategories panel, items scroll and the nothing-stored label.
 */
namespace MyBeautyFactory
{
	public class DecorationsShopScreenViewStrategy : ShopScreenViewStrategy
    {
		#region Public Interface
		public override void SetView (IShopScreenData shopScreenData, ShopScreenUI shopscreenUI)
		{
			DecorationsShopScreenData viewData = (DecorationsShopScreenData)shopScreenData;

            shopscreenUI.SetTitle (viewData.ScreenTitle);
            shopscreenUI.SetCloseButton (viewData.OnButtonExit);
            shopscreenUI.SetBackButton (viewData.OnButtonBack);
            // Unlike the other screen strategies, the title and callbacks are set before
            // ClearScreen, and only visibility calls come after it.
            ClearScreen (shopscreenUI);
            shopscreenUI.SetBackButtonActive (true);
            shopscreenUI.SetSubcategoriesPanelActive (true);
            shopscreenUI.SetItemsScrollActive (true);
            shopscreenUI.SetNothingStoredLabelActive (viewData.ShowNothingStoredLabel);
        }
		#endregion
    }
}
