/*
 * View holder for the spa name popup. OnViewCreate applies the stored model through
 * BeautySpaNamePopupStrategy. The other members fetch the popup through GetPopupUI and do nothing,
 * or return null, when it is missing.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
   
    public class BeautySpaNamePopupController : IItemViewHolder<BeautySpaNamePopupData, BeautySpaNamePopup>
    {
        BeautySpaNamePopupStrategy viewStrategy = new BeautySpaNamePopupStrategy();

        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        void SetCardData(BeautySpaNamePopupData data)
        {
            var popup = GetPopupUI();
            if (popup == null) return;
            viewStrategy.SetView(data, popup);
        }

        public override void OnViewDestroy()
        {
            // Only deactivates the GameObject; it is not destroyed.
            gameObject.SetActive(false);
        }

        public TextInputPanelUI GetSpaNamePanel() 
        {
            var popup = GetPopupUI();
            // Callers must handle null here when the popup UI is missing.
            if (popup == null) return null;
            return popup.GetSpaNamePanel();
        }

        public void SetInputTextSelected()
        {
            var popup = GetPopupUI();
            if (popup == null) return;
            popup.SetSelectedText();
        }
    }
}
