/*
 * Controls the subcategory button strip. Creation shows the object and fills each button from the
 * data through a new ShopSubcategoriesPanelView; destruction hides it. SetBadgeActive later
 * updates a single badge by button index. The view object holds no state, so creating one per call
 * is enough. Also defines the data class that carries the button array.
 */
using UnityEngine;
using SmartUI;
using MireTra;

namespace MyBeautyFactory
{
    public class ShopSubcategoriesPanelController : IItemViewHolder
        <ShopSubcategoriesPanelData, ShopSubcategoriesPanelUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);

            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(ShopSubcategoriesPanelData subcategoriesData)
        {
            if (gameObject == null)
            {
                Debug.LogError("controller is null");
                return;
            }

            ShopSubcategoriesPanelUI ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            ShopSubcategoriesPanelView view = new ShopSubcategoriesPanelView();
            view.SetView(subcategoriesData, ui);
        }

        /// <summary>
        /// buttonID is an index into the UI's button array. An index out of range is ignored there
        /// instead of failing.
        /// </summary>
        public virtual void SetBadgeActive(int buttonID, bool setActive)
        {
            if (gameObject == null)
            {
                Debug.LogError("controller is null");
                return;
            }

            ShopSubcategoriesPanelUI ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            ShopSubcategoriesPanelView view = new ShopSubcategoriesPanelView();
            view.SetButtonBadgeActive(buttonID, setActive, ui);
        }
    }

    public class ShopSubcategoriesPanelData
    {
        /// <summary>
        /// One entry per subcategory button, in button order: entry i fills button i.
        /// </summary>
        public TogglableButtonData[] buttonsData;
    }
}
