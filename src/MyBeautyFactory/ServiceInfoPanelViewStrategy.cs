/*
 * Base for drawing the service info panel: subclasses implement SetView, and ClearView hides its
 * eleven toggled parts so a subclass only turns on what its state uses.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public abstract class ServiceInfoPanelViewStrategy
    {
        public abstract void SetView(ServiceInfoPanelData serviceInfoPanelData, ServiceInfoPanelUI serviceInfoPanelUI);

        /// <summary>
        /// Only visibility changes; text and images keep their previous content.
        /// </summary>
        public void ClearView(ServiceInfoPanelUI serviceInfoPanelUI)
        {
            serviceInfoPanelUI.SetRequiredTimePanelActive(false);
            serviceInfoPanelUI.SetTreatmentInfoPanelBgActive(false);
            serviceInfoPanelUI.SetCoinsRewardPanelActive(false);
            serviceInfoPanelUI.SetExpRewardPanelActive(false);
            serviceInfoPanelUI.SetTreatmentInfoLeftTextActive(false);
            serviceInfoPanelUI.SetTreatmentInfoRightTextActive(false);
            serviceInfoPanelUI.SetTreatmentInfoCenterTextActive(false);
            serviceInfoPanelUI.SetActionButtonActive(false);
            serviceInfoPanelUI.SetServiceFacilityImageActive(false);
            serviceInfoPanelUI.SetProgressbarActive(false);
            serviceInfoPanelUI.SetRequiredMedicinesListActive(false);
        }
    }
}
