/*
 * View holder for the production screen popup. On creation it fills the header and positions the
 * hover through ProductionScreenViewStrategy. It also hands callers the slots panel, queue panel,
 * scroll and queue transform, and forwards remaining time down to the queue panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    class ProductionScreenController : SmartUI.IItemViewHolder<ProductionScreenData, ProductionScreenUI>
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

        /// <summary>
        /// Each call builds a fresh strategy. If GetPopupUI returns null, an error is logged and
        /// nothing is drawn.
        /// </summary>
        protected virtual void SetCardData(ProductionScreenData data)
        {
            ProductionScreenUI panelUI = GetPopupUI();

            if (panelUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            ProductionScreenViewStrategy panelViewStrategy = new ProductionScreenViewStrategy();

            panelViewStrategy.SetView(data, panelUI);
        }

        /// <summary>
        /// Returns null after logging an error when there is no UI, so callers should check the
        /// result.
        /// </summary>
        public ProductionSlotsController GetSlotsPanel()
        {
            ProductionScreenUI panelUI = GetPopupUI();

            if (panelUI == null)
            {
                Debug.LogError("ui is null");
                return null;
            }

            return panelUI.GetSlotsPanel();
        }

        public ProductionQueuePanelController GetQueuePanel()
        {
            ProductionScreenUI panelUI = GetPopupUI();

            if (panelUI == null)
            {
                Debug.LogError("ui is null");
                return null;
            }
            
            return panelUI.GetQueuePanel();
        }

        /// <summary>
        /// Forwards both times unchanged; ProductionQueuePanelController turns them into an elapsed
        /// value for the card.
        /// </summary>
        public void SetRemainingTime(int actualMedicineProductionTime, int productionTime)
        {
            ProductionScreenUI panelUI = GetPopupUI();
            
            if (panelUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            panelUI.GetQueuePanel().SetRemainingTime(actualMedicineProductionTime, productionTime);
        }

        public RectTransform GetQueuePanelTransform()
        {
            ProductionScreenUI panelUI = GetPopupUI();

            return panelUI.GetQueuePanelTransform();
        }

        /// <summary>
        /// Resets the horizontal scroll position to 0 as a side effect before returning the
        /// ScrollRect.
        /// </summary>
        public ScrollRect GetScroll()
        {
            ProductionScreenUI panelUI = GetPopupUI();

            panelUI.ResetScrollPosition();

            return panelUI.GetScrollRect();
        }
    }
}
