/*
 * View holder for the lootbox summary screen. Creation activates it and lets the data's view
 * strategy fill the screen. CollectAndClose then pays out every reward slot in turn, waits, closes
 * the panel and calls onClose. A flag blocks a second collect while one is running, and is reset
 * when the run finishes or the object is disabled or destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class LootboxSummaryScreenController : SmartUI.IItemViewHolder<LootboxSummaryScreenData, LootboxSummaryScreenUI>
    {
        #region Fields

        [SerializeField]
        private float summaryCollectInterval = 0.3f;

        [SerializeField]
        private float summaryCloseDelay = 0.3f;

        private bool _isCoroutineIsStarted;

        #endregion

        #region Methods

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(LootboxSummaryScreenData data)
        {
            LootboxSummaryScreenUI panel = GetPopupUI();
            this.data.viewStrategy.SetView(data, panel);
        }

        public void CollectAndClose(bool isShopAd = false, UnityAction onClose = null)
        {
            ToolTipController.Instance.HideToolTip();

            // Repeated calls during a run are ignored, together with their isShopAd and onClose
            // arguments.
            if (!_isCoroutineIsStarted)
            {
                _isCoroutineIsStarted = true;
                StartCoroutine(CollectAndCloseCoroutine(isShopAd, onClose));
            }
        }

        public ButtonUI2 GetAdButton()
        {
            LootboxSummaryScreenUI panel = GetPopupUI();
            // Returns null when the holder has no summary UI.
            return panel == null ? null : panel.GetAdButton();
        }

        IEnumerator CollectAndCloseCoroutine(bool isShopAd = false, UnityAction onClose = null)
        {
            LootboxSummaryScreenUI panel = GetPopupUI();
            List<LootboxRewardSlotController> rewards = panel.GetRewardSlots();

            // Waits only between slots, never after the last one; e.g. three slots with the 0.3 s
            // defaults take 0.6 s of spacing, then summaryCloseDelay adds 0.3 s before closing.
            for (int i = 0; i < rewards.Count; i++)
            {
                rewards[i].SpawnGiftParticle(isShopAd);
                if (i < rewards.Count - 1)
                {
                    yield return new WaitForSeconds(this.summaryCollectInterval);
                }
            }

            yield return new WaitForSeconds(this.summaryCloseDelay);
            // The close request is made before onClose runs.
            UIManager.onClosePanel(UiPanel.LootboxSummaryScreen);
            if (onClose != null)
            {
                onClose.Invoke();
            }
            // Cleared only after a full run; a run stopped early is reset in OnDisable or OnDestroy.
            _isCoroutineIsStarted = false;
        }

        public void DecreaseDelay()
        {
        }

        private void OnDisable()
        {
            // Deactivation stops coroutines, so a run in progress can no longer clear the flag.
            _isCoroutineIsStarted = false;
        }

        private void OnDestroy()
        {
            // Also stops any collect run still in progress before clearing the flag.
            StopAllCoroutines();
            _isCoroutineIsStarted = false;
        }

        #endregion
    }
}
