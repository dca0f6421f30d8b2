/*
 * Acts as the view holder for the confirmation popup: on creation it delegates drawing to the
 * strategy carried inside the data, so each caller decides how the popup looks. On destroy it
 * hides the object, and it exposes the offers scroll for filling.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
    public class ConfirmationPopupController : SmartUI.IItemViewHolder<ConfirmationPopupData, ConfirmationPopupUI>
    {
        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        private void SetCardData(ConfirmationPopupData data)
        {
            var cpUI = GetPopupUI();
            if (cpUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            // The data must carry a strategy; a null strategy makes this call throw.
            data.strategy.SetView(data, cpUI);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        public EnhancedOffersScrollPanelManager GetOffersPanel()
        {
            var cpUI = GetPopupUI();
            if (cpUI == null)
            {
                Debug.LogError("ui is null");
                // With no popup UI, callers receive null instead of a scroll manager.
                return null;
            }

            return cpUI.GetOffersScroll();
        }
    }
}
