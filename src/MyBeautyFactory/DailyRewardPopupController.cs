/*
 * Passes daily reward data and the popup UI to the data's view strategy when the view is created.
 * If no UI is found it logs an error and skips. Destruction hides the object; creation does not
 * activate it here.
 */
namespace MyBeautyFactory
{
    public class DailyRewardPopupController
             : SmartUI.IItemViewHolder<DailyRewardPopupData, DailyRewardPopupUI>
    {
        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(DailyRewardPopupData data)
        {
            var popupUI = GetPopupUI();

            if (popupUI == null)
            {
                UnityEngine.Debug.LogError("ui is null");
                return;
            }
            
            data.viewStrategy.SetView(data, popupUI);
        }
    }
}
