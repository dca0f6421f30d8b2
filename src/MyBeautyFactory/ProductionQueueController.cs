/*
 * View holder for one queued item. On creation it activates its object and lets the view stored in
 * the data fill the ProductionQueueUI on the same object.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionQueueController : SmartUI.IItemViewHolder<ProductionQueueData, ProductionQueueUI>
    {
        public override void OnViewCreate()
        {
            this.gameObject.SetActive(true);
                
            SetCardData(this.data);
        }

        public override void OnViewDestroy()
        {
            this.gameObject.SetActive(false);
        }

        protected virtual void SetCardData(ProductionQueueData queueData)
        {
            if (this.gameObject == null)
            {
                Debug.LogError("controller is null");
                return;
            }

            // Looked up on this object. If the component is absent, an error is logged and nothing
            // is drawn.
            ProductionQueueUI queueUI = this.gameObject.GetComponent<ProductionQueueUI>();

            if (queueUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            this.data.view.SetView(queueData, queueUI);
        }
    }
}
