/*
 * Fills an update-reward popup when its view is created by passing the holder's data and the popup
 * UI to a strategy object, and hides its own game object when the view is destroyed.
 */
using UnityEngine;
using SmartUI;

namespace MyBeautyFactory
{
    public class UpdateRewardPopupController : IItemViewHolder<UpdateRewardPopupData, UpdateRewardPopup>
    {
        private UpdateRewardPopupStrategy strategy = new UpdateRewardPopupStrategy();

        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        private void SetCardData(UpdateRewardPopupData data)
        {
            UpdateRewardPopup ui = GetPopupUI();
            // With no popup UI found, the error is logged and the strategy is never called.
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            strategy.SetView(data, ui);
        }

        public override void OnViewDestroy()
        {
            this.gameObject.SetActive(false);
        }
    }
}
