/*
 * Shows the items layout of the shop screen. After ClearScreen it applies the title and the close
 * and back callbacks, and passes null to SetSubcategoriesPanel. It then turns on the back button,
 * the items scroll and the subcategories panel.
 */
using UnityEngine;
using I2.Loc;

namespace MyBeautyFactory
{
	public class ItemsShopScreenViewStrategy : ShopScreenViewStrategy
	{
		#region Public Interface
		public override void SetView (IShopScreenData shopScreenData, ShopScreenUI shopscreenUI)
		{
			ItemsShopScreenData viewData = (ItemsShopScreenData)shopScreenData;

			ClearScreen (shopscreenUI);

			shopscreenUI.SetTitle (viewData.ScreenTitle);
			shopscreenUI.SetCloseButton (viewData.OnButtonExit);
			shopscreenUI.SetBackButton (viewData.OnButtonBack);
			shopscreenUI.SetSubcategoriesPanel (null);
			shopscreenUI.SetBackButtonActive (true);
			shopscreenUI.SetItemsScrollActive (true);
			shopscreenUI.SetSubcategoriesPanelActive (true);
		}
		#endregion
	}
}
