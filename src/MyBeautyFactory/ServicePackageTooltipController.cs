/*
 * Shows a service package tooltip as a list item: on view creation the item is activated and the
 * data's strategy fills the tooltip from the same data.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ServicePackageTooltipController : SmartUI.IItemViewHolder<ServicePackageTooltipData, ServicePackageTooltipUI>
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

        protected virtual void SetCardData(ServicePackageTooltipData data)
        {
            var popupUI = GetPopupUI();
            // The parameter data hides the field; the strategy is read from this.data. Unlike the
            // service panel controller, a null view is not checked and is passed straight to the
            // strategy.
            this.data.viewStrategy.SetView(data, popupUI);
        }

    }

    public class ServicePackageTooltipData
    {
        public ServicePackageTooltipViewStrategy viewStrategy;
        public string titleKey = "-";
        public string infoKey = "-";
        public int currentCount;
        public int requiredCount;
    }
}
