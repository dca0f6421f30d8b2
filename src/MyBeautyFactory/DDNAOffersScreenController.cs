/*
 * Shows the offers screen when its view is created and hides it when the view is destroyed. On
 * creation it passes the inherited data and the popup UI to the data's view strategy, which fills
 * the screen. GetTimer exposes the timer text so per-tick updates can rewrite it.
 */
using TMPro;

namespace MyBeautyFactory
{
    public class DDNAOffersScreenController
            : SmartUI.IItemViewHolder<DDNAOffersScreenData, DDNAOffersScreenUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(DDNAOffersScreenData data)
        {
            var popupUI = GetPopupUI();

            data.viewStrategy.SetView(data, popupUI);
        }

        public TextMeshProUGUI GetTimer()
        {
            var popupUI = GetPopupUI();

            return popupUI.GetTimer();
        }
    }
}
