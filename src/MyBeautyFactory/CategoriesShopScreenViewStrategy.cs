/*
 * Shows the categories layout of the shop screen. It casts the generic screen data to
 * CategoriesShopScreenData and resets the screen. It then applies the title and close callback and
 * turns on the categories scroll and the most-popular label and scroll.
 */
using UnityEngine;
using TMPro;
using ScriptableObjectArchitecture;
using I2.Loc;

namespace MyBeautyFactory
{
	public class CategoriesShopScreenViewStrategy : ShopScreenViewStrategy
	{
		#region Public Interface
		public override void SetView (IShopScreenData shopScreenData, ShopScreenUI shopScreenUI)
		{
			// The cast throws InvalidCastException if any other IShopScreenData type is passed in.
			CategoriesShopScreenData viewData = (CategoriesShopScreenData)shopScreenData;

			// Reset runs before everything else, so the activation calls below decide what ends up
			// visible.
			ClearScreen (shopScreenUI);

			shopScreenUI.SetTitle (viewData.ScreenTitle);
			shopScreenUI.SetCloseButton (viewData.OnButtonExit);
			shopScreenUI.SetCategoriesScrollActive (true);
			shopScreenUI.SetMostPopularLabelActive (true);
			shopScreenUI.SetMostPopularScrollActive (true);
		}
		#endregion
	}
}
