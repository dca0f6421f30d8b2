/*
 * Renders an unlocked category tile: it first hides everything, then sets label, icon, click
 * action and badge from the data, and shows label and icon again.
 */
using UnityEngine;

namespace MyBeautyFactory
{
	public class ShopCategoryPanelUnlockedViewStrategy : ShopCategoryPanelViewStrategy
	{
		public override void SetView(IShopCategoryData shopCategoryData, ShopCategoryPanelUI shopCategoryUI)
		{
			// The cast throws on any other data type; the controller picks this strategy only for
			// ShopCategoryUnlockedData.
			ShopCategoryUnlockedData unlockedShopCategoryData = (ShopCategoryUnlockedData)shopCategoryData;
			ClearPanel(shopCategoryUI);

			shopCategoryUI.SetCategoryLabel(unlockedShopCategoryData.CategoryLabel);
			shopCategoryUI.SetCategoryIcon(unlockedShopCategoryData.CategoryIcon);
			shopCategoryUI.SetPanelButton(unlockedShopCategoryData.OnClick);
			shopCategoryUI.SetCategoryBadgeActive(unlockedShopCategoryData.IsBadgeActive);
			
			shopCategoryUI.SetCategoryLabelActive(true);
			shopCategoryUI.SetCategoryIconActive(true);
		}
	}
}
