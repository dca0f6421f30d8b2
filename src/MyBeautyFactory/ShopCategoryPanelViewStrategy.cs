/*
 * Base for tile renderers. Subclasses implement SetView for one data type and can use the helpers
 * to toggle the badge or to reset a reused tile, hiding badge, label and icon before filling it.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public abstract class ShopCategoryPanelViewStrategy
    {
        public abstract void SetView(IShopCategoryData shopCategoryData, ShopCategoryPanelUI shopCategoryUI);

        public void ShowBadge(ShopCategoryPanelUI shopCategoryUI)
        {
            shopCategoryUI.SetCategoryBadgeActive(true);
        }

        public void HideBadge(ShopCategoryPanelUI shopCategoryUI)
        {
            shopCategoryUI.SetCategoryBadgeActive(false);
        }
        
        protected void ClearPanel(ShopCategoryPanelUI shopCategoryUI)
        {
            shopCategoryUI.SetCategoryBadgeActive(false);
            shopCategoryUI.SetCategoryLabelActive(false);
            shopCategoryUI.SetCategoryIconActive(false);
        }
    }
}
