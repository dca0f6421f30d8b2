/*
 * View holder that renders a daily reward day by passing its data and DailyRewardDayUI to the
 * strategy the data carries; destroying the view only deactivates it. When the UI is missing, an
 * error is logged and nothing is rendered.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class DailyRewardDayController : IItemViewHolder<DailyRewardDayData, DailyRewardDayUI>
    {
        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            base.gameObject.SetActive(false);
        }

        protected virtual void SetCardData(DailyRewardDayData data)
        {
            var popup = GetPopupUI();
            if (popup == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            data.viewStrategy.SetView(data, popup);
        }
    }
}
