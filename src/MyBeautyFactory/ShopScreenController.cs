/*
 * Drives the shop screen view. When the view is created, it renders its data through a strategy
 * chosen by the data's runtime type. Afterwards it hands out the ShopScreenUI's scroll managers,
 * scroll locks, subcategory panel and currency panels so other code can fill them. Each accessor
 * fetches the UI again through GetPopupUI instead of caching it.
 */
using System.Collections.Generic;
using SmartUI;
using UnityEngine;
using MireTra;

namespace MyBeautyFactory
{
    public class ShopScreenController : IItemViewHolder<IShopScreenData, ShopScreenUI>
    {
        /// <summary>
        /// Lookup is by exact runtime type, so a class derived from one of these three data types
        /// finds no entry. Every new screen data type needs its own strategy registered here.
        /// </summary>
        private IDictionary<System.Type, ShopScreenViewStrategy> strategies = new Dictionary<System.Type, ShopScreenViewStrategy>()
        {
            { typeof(CategoriesShopScreenData), new CategoriesShopScreenViewStrategy() },
            { typeof(DecorationsShopScreenData), new DecorationsShopScreenViewStrategy() },
            { typeof(ItemsShopScreenData), new ItemsShopScreenViewStrategy() }
        };

        public override void OnViewCreate()
        {
            // Renders the data held by the view holder as soon as the view exists.
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
        }

        /// <summary>
        /// Protected virtual so a subclass can change how the screen is filled; OnViewCreate is its
        /// only caller here.
        /// </summary>
        protected virtual void SetCardData(IShopScreenData shopScreenData)
        {

            ShopScreenUI ui = GetPopupUI();

            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            // An unregistered data type only logs an error and the screen is not redrawn.
            if (strategies.TryGetValue(shopScreenData.GetType(), out ShopScreenViewStrategy screenStrategy))
            {
                screenStrategy.SetView(shopScreenData, ui);
            }
            else
            {
                Debug.LogError("View strategy not found");
            }
        }

        /// <summary>
        /// Like the other null-checked getters below, this logs and returns null when the view has
        /// no UI yet, so callers must check the result.
        /// </summary>
        public TogglableButtonsHorizontalPanelUI GetSubcategoriesPanel()
        {
            ShopScreenUI ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return null;
            }

            return ui.GetSubcategoriesPanel();
        }

        public ShopCategoriesScrollPanelManager GetCategoriesScroll()
        {
            ShopScreenUI ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return null;
            }

            return ui.GetCategoriesScroll();
        }

        public ShopMostPopularScrollPanelManager GetMostPopularScroll()
        {
            ShopScreenUI ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return null;
            }

            return ui.GetMostPopularScroll();
        }

        public ShopItemsScrollPanelManager GetItemsScroll()
        {
            ShopScreenUI ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return null;
            }

            return ui.GetItemsScroll();
        }

        /// <summary>
        /// The two lock getters and SetNothingStoredActive use the UI without a null check, so they
        /// need the view to exist.
        /// </summary>
        public ScrollLock GetCategoriesScrollLock()
        {
            ShopScreenUI ui = GetPopupUI();
            return ui.GetCategoriesScrollLock();
        }

        public ScrollLock GetMostPopularOffersScrollLock()
        {
            ShopScreenUI ui = GetPopupUI();
            return ui.GetMostPopularOffersScrollLock();
        }

        public CurrencyPanelUI GetSoftCurrencyPanel()
        {
            ShopScreenUI ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return null;
            }

            return ui.GetSoftCurrencyPanel();
        }

        public CurrencyPanelUI GetHardCurrencyPanel()
        {
            ShopScreenUI ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return null;
            }

            return ui.GetHardCurrencyPanel();
        }

        public void SetNothingStoredActive(bool setActive)
        {
            ShopScreenUI ui = GetPopupUI();
            ui.SetNothingStoredLabelActive(setActive);
        }
    }
}
