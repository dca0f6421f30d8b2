/*
 * Shows the thank-you popup when its view is created and hides it when the view is destroyed. All
 * drawing is handed to the view strategy carried in the data, together with the popup UI from the
 * base holder.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class BuyIAPThankYouPopupController : IItemViewHolder<BuyIAPThankYouData, BuyIAPThankYouPopupUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(this.data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(BuyIAPThankYouData data)
        {
            var popup = GetPopupUI();
            data.viewStrategy.SetView(data, popup);
        }
    }
}
