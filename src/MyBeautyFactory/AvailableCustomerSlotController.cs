/*
 * Connects one available-customer slot in a SmartUI list to its data. When the view is created,
 * the holder activates itself and passes the data and its panel to the strategy stored in the
 * data, so the data decides how the slot is drawn. Removing the whole object goes through the
 * panel, which can animate before destroying it.
 */
using UnityEngine.EventSystems;

namespace MyBeautyFactory
{
    public class AvailableCustomerSlotController : SmartUI.IItemViewHolder<AvailableCustomerSlotData, AvailableCustomerSlotUI>
    {
        public override void OnViewCreate()
        {
            base.gameObject.SetActive(true);

            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            base.gameObject.SetActive(false);
        }

        protected virtual void SetCardData(AvailableCustomerSlotData data)
        {
            var panel = GetPopupUI();
            data.viewStrategy.SetView(data, panel);
        }

        public override void DestroyGameObject()
        {
            var ui = GetPopupUI();
            ui.DestroyView();
        }
    }
}
