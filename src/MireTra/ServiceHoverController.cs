/*
 * Fills a hover panel from a ServiceHoverData. On create, the holder shows its object and passes
 * its data and popup UI to the data's view strategy, which does the drawing. The getters expose
 * parts of that same popup UI to callers.
 */
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class ServiceHoverController : SmartUI.IItemViewHolder<ServiceHoverData, ServiceHoverUI>
    {
        public override void OnViewCreate()
        {
            // The object is activated before it is filled, so the strategy writes into a live
            // panel. OnViewDestroy only hides the object again.
            this.gameObject.SetActive(true);
            this.SetCardData(this.data);
        }
        public override void OnViewDestroy()
        {
            this.gameObject.SetActive(false);
        }
        protected virtual void SetCardData(ServiceHoverData data)
        {
            ServiceHoverUI panelUI = this.GetPopupUI();

            // Whoever built the data picks the strategy, and that strategy decides the panel's
            // look. A null viewStrategy throws here.
            data.viewStrategy.SetView(data, panelUI);
        }
        public RectTransform GetQueueTarget()
        {
            ServiceHoverUI panelUI = this.GetPopupUI();
            return panelUI.GetQueueTarget();
        }
        public ServiceHoverCustomerInfoPanelController GetCustomerInfoPanel()
        {
            ServiceHoverUI panelUI = this.GetPopupUI();
            return panelUI.GetCustomerInfoPanel();
        }
        public OnBeginDragTrigger GetBegindragHandler()
        {
            ServiceHoverUI panelUI = this.GetPopupUI();
            return panelUI.GetBegindragHandler();
        }
    }
}
