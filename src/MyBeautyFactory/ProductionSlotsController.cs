/*
 * View holder for the production slots row. On creation it applies slot data to its serialized
 * slot UIs through ProductionSLotsViewStrategy. On enable or Refresh, it hides the row for one
 * frame while the horizontal layout rebuilds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ProductionSlotsController : SmartUI.IItemViewHolder<List<ProductionSlotData>, List<ProductionSoltUI>>
    {
        [SerializeField]
        CanvasGroup slotsCanvas = null;

        [SerializeField]
        private List<ProductionSoltUI> slotsUI = null;

        public override void OnViewCreate()
        {
            this.gameObject.SetActive(true);

            SetCardData(this.data);
        }

        public List<ProductionSoltUI> GetViews()
        {
            return slotsUI;
        }

        public override void OnViewDestroy()
        {
            this.gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            StartCoroutine(RefreshLayout());
        }
        
        public void Refresh()
        {
            StartCoroutine(RefreshLayout());
        }

        protected virtual void SetCardData(List<ProductionSlotData> data)
        {
            // Logs an error and stops if no slot list is assigned.
            if (slotsUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            ProductionSLotsViewStrategy strategy = new ProductionSLotsViewStrategy();

            strategy.SetView(data, slotsUI);
        }

        /// <summary>
        /// Turns the HorizontalLayoutGroup off and back on across one frame to force a relayout,
        /// with alpha 0 meanwhile so the jump is not seen.
        /// </summary>
        IEnumerator RefreshLayout()
        {
            slotsCanvas.alpha = 0;

            this.gameObject.GetComponent<HorizontalLayoutGroup>().enabled = false;
            yield return null ;
            this.gameObject.GetComponent<HorizontalLayoutGroup>().enabled = true;

            slotsCanvas.alpha = 1;
        }
    }
}
