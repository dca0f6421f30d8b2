/*
 * MonoBehaviour holding the queue panel's serialized parts: the in-production card, a scroll list
 * of queued items, the expand button, a label and a grid. ProductionQueuePanelViewStrategy drives
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ProductionQueuePanelUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject nextInQueueLabel = null;

        [SerializeField]
        private ProductionExpandController expand = null;

        [SerializeField]
        private InProductionController inProduction = null;

        [SerializeField]
        private ProductionQueueScrollPanelManager queueScroll = null;

        [SerializeField]
        private GridLayoutGroup grid = null;

        public void SetInProduction(InProductionData data)
        {
            inProduction.Initialize(data);
        }

        public void SetNextInQueueLabelActive(bool setActive)
        {
            nextInQueueLabel.SetActive(setActive);
        }

        public void SetExpand(ProductionExpandData data)
        {
            expand.Initialize(data);
            // Making the expand object the last sibling puts it after its siblings, so a layout
            // places it at the end.
            expand.gameObject.transform.SetAsLastSibling();
        }

        public void AddView(ProductionQueueData data)
        {
            queueScroll.AddView(data);
        }

        public void ClearInQueue()
        {
            queueScroll.ClearScroll();
        }

        public void ShowExpand(bool active)
        {
            expand.gameObject.SetActive(active);
        }

        public ProductionQueueScrollPanelManager GetQueueScroll()
        {
            return queueScroll;
        }

        public InProductionController GetInProductionController()
        {
            return inProduction;
        }

        /// <summary>
        /// The constraint count is queueCount + 1, capped at 4. For example, 0 queued gives 1, 2
        /// gives 3, and 5 gives 4.
        /// </summary>
        public void SetGridConstraintCount(int queueCount)
        {
            int constraint = queueCount + 1 > 4 ? 4 : queueCount + 1;

            grid.constraintCount = constraint;
        }
    }
}
