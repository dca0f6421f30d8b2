/*
 * Activates its game object on view creation and renders the held data through a per-instance view
 * strategy; destroying the view only hides the object again.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class FacilityNamePanelController : IItemViewHolder<FacilityNamePanelData, FacilityNamePanelUI>
    {
        private FacilityNamePanelViewStrategy viewStrategy = new FacilityNamePanelViewStrategy();

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Subclasses may override this; when GetPopupUI returns null the error is logged and
        /// nothing is drawn.
        /// </summary>
        protected virtual void SetCardData(FacilityNamePanelData facilityNamePanelData)
        {
            var ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            viewStrategy.SetView(facilityNamePanelData, ui);
        }
    }
}
