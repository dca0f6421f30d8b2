/*
 * Binds one staff service entry in a SmartUI list to its panel. Creating the view activates it and
 * applies the data through a strategy owned by this holder, and destroying the view deactivates
 * it.
 */
using IsoEngine;
using SimpleUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class StaffServicePanelController : SmartUI.IItemViewHolder<StaffServicePanelData, StaffServicePanelUI>
    {
        StaffServicePanelViewStrategy viewStrategy = new StaffServicePanelViewStrategy();

        public override void OnViewCreate()
        {
            base.gameObject.SetActive(true);

            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            base.gameObject.SetActive(false);
        }

        protected virtual void SetCardData(StaffServicePanelData StaffServicePanelData)
        {
            var ui = GetPopupUI();
            // A missing panel is logged and skipped, so the strategy never receives a null panel.
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }
            viewStrategy.SetView(StaffServicePanelData, ui);
        }
    }
}
