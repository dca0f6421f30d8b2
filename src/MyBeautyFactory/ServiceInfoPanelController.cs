/*
 * Item view holder for the info panel. On view creation it activates itself and passes its data,
 * together with its ServiceInfoPanelUI, to the data's view strategy; on destruction it only
 * deactivates. The getters reach through to the UI so callers can drive the action button,
 * medicine list and progress bar after the strategy has drawn the panel.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class ServiceInfoPanelController : IItemViewHolder<ServiceInfoPanelData, ServiceInfoPanelUI>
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
        
        protected virtual void SetCardData(ServiceInfoPanelData data)
        {
            ServiceInfoPanelUI popupUI = GetPopupUI();
            this.data.viewStrategy.SetView(data, popupUI);
        }

        public ButtonUI2 GetActionButton()
        {
            ServiceInfoPanelUI popupUI = GetPopupUI();
            return popupUI.GetActionButton();
        }

        public ServiceRequiredMedicinesManager GetRequiredMedicinesList()
        {
            ServiceInfoPanelUI popupUI = GetPopupUI();
            return popupUI.GetRequiredMedicinesList();
        }

        public ProgressBarUI GetProgressbar()
        {
            ServiceInfoPanelUI popupUI = GetPopupUI();
            return popupUI.GetProgressbar();
        }
    }
}
