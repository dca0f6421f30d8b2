/*
 * Shows the unknown-customer panel in a list view. On creation it activates its GameObject and
 * passes its data and popup UI to the data's viewStrategy. The two getters reach through the popup
 * UI to expose the waiting progress bar and the speed-up cost text to other code.
 */
using TMPro;

namespace MireTra
{
    using SmartUI;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class UnknownCustomerPanelController : IItemViewHolder<UnknownCustomerPanelData, UnknownCustomerPanelUI>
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

        protected virtual void SetCardData(UnknownCustomerPanelData data)
        {
            UnknownCustomerPanelUI panel = this.GetPopupUI();
            this.data.viewStrategy.SetView(data, panel);
        }

        public ProgressBarUI GetWaitingProgressBar()
        {
            UnknownCustomerPanelUI panel = this.GetPopupUI();
            return panel.GetWaitingProgressBar();
        }

        public TextMeshProUGUI GetSpeedupSpawnCostText()
        {
            UnknownCustomerPanelUI panel = this.GetPopupUI();
            return panel.GetSpeedupSpawnCostText();
        }
    }
}
