/*
 * View holder for the production queue panel. On creation it builds a
 * ProductionQueuePanelViewStrategy to fill the panel UI, and it forwards timer updates to the
 * in-production card.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ProductionQueuePanelController : SmartUI.IItemViewHolder<ProductionQueuePanelData, ProductionQueuePanelUI>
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

        protected virtual void SetCardData(ProductionQueuePanelData data)
        {
            ProductionQueuePanelUI queuePanelUI = GetPopupUI();

            if (queuePanelUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            ProductionQueuePanelViewStrategy strategy = new ProductionQueuePanelViewStrategy();

            strategy.SetView(data, queuePanelUI);
        }

        /// <summary>
        /// Passes productionTime minus actualMedicineProductionTime as the elapsed value. For
        /// example, 20 and 60 give a bar at 40 of 60.
        /// </summary>
        public void SetRemainingTime(int actualMedicineProductionTime, int productionTime)
        {
            ProductionQueuePanelUI queuePanelUI = GetPopupUI();

            queuePanelUI.GetInProductionController().SetInProductionTime(productionTime - actualMedicineProductionTime, productionTime);
        }
    }
}
