/*
 * Item view holder for one shop category tile. When its view is created it activates the object
 * and renders the bound data; on destroy it only hides the object. Rendering picks a view strategy
 * by the data's runtime type, so each IShopCategoryData class needs an entry in the map.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartUI;
using System;

namespace MyBeautyFactory
{
    public class ShopCategoryPanelController : IItemViewHolder<IShopCategoryData, ShopCategoryPanelUI>
    {
        /// <summary>
        /// Keyed by exact runtime type, so a subclass of ShopCategoryUnlockedData finds no entry
        /// and only logs an error.
        /// </summary>
        private IDictionary<Type, ShopCategoryPanelViewStrategy> strategies = new Dictionary<Type, ShopCategoryPanelViewStrategy>()
        {
            { typeof(ShopCategoryUnlockedData), new ShopCategoryPanelUnlockedViewStrategy() },
        };

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(IShopCategoryData shopCategoryData)
        {
            if (gameObject == null)
            {
                Debug.LogError("controller is null");
                return;
            }

            ShopCategoryPanelUI ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }
            ShopCategoryPanelViewStrategy strategy = null;
            // A missing strategy leaves the tile as it was and logs an error.
            if(strategies.TryGetValue(shopCategoryData.GetType(), out strategy))
            {
                strategy.SetView(shopCategoryData, ui);
            }
            else
            {
                Debug.LogError("View strategy not found");
            }
        }
    }
}
