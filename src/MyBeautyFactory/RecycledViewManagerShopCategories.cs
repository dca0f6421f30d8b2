/*
 * Recycled view manager specialised for shop category data and panels; its recycle override adds
 * no per-item work.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class RecycledViewManagerShopCategories : SmartUI.RecycledViewManager<IShopCategoryData, ShopCategoryPanelUI>
    {
        protected override void OnRecycleView(SmartUI.IItemViewHolder<IShopCategoryData, ShopCategoryPanelUI> holder, IShopCategoryData model)
        {
        }
    }
}
