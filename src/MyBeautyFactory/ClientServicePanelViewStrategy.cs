/*
 * Base for the per-state drawing of a service panel: each subclass implements SetView for one
 * state, and every subclass shown starts by calling ClearPanel. ClearPanel turns off the toggled
 * parts, so the result does not depend on which state the panel showed before. The subclass then
 * sets content and switches on only its own elements. Background and touch callbacks are not reset
 * here; each subclass sets the background itself.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public abstract class ClientServicePanelViewStrategy
    {
        public abstract void SetView(ClientServicePanelData clientServicePanelData,
            ClientServicePanelUI clientServicePanelUI);

        /// <summary>
        /// The content of labels, icons and buttons is left as it was; only visibility changes.
        /// </summary>
        public void ClearPanel(ClientServicePanelUI clientServicePanelUI)
        {
            clientServicePanelUI.SetTimerIconActive(false);
            clientServicePanelUI.SetRequiresLabelActive(false);
            clientServicePanelUI.SetItemsPanelActive(false);
            clientServicePanelUI.SetStandardButtonActive(false);
            clientServicePanelUI.SetGreenButtonActive(false);
            clientServicePanelUI.SetFacilityIconActive(false);
            clientServicePanelUI.SetServiceStateLabelActive(false);
            clientServicePanelUI.SetfacilityNameLabelActive(false);
            clientServicePanelUI.SetProgressbarActive(false);
            clientServicePanelUI.SetCenterServiceInfoActive(false);
            clientServicePanelUI.SetRewardCollectedBadgeActive(false);
            clientServicePanelUI.SetRewardCoinsObjectActive(false);
            clientServicePanelUI.SetRewardExpObjectActive(false);
            clientServicePanelUI.SetFacilityIconSymbolActive(false);
            clientServicePanelUI.SetFacilityIconSymbolTimerActive(false);
            clientServicePanelUI.SetLockedTextLocActive(false);
            clientServicePanelUI.SetEmptyTextObjectActive(false);
            clientServicePanelUI.SetLockedIconObjectActive(false);
            clientServicePanelUI.SetLeftBgPartObjectActive(false);
            clientServicePanelUI.SetCenterSlotActive(false);
            clientServicePanelUI.SetExpRewardSlotActive(false);
            clientServicePanelUI.SetCoinsRewardSlotActive(false);
        }
    }
}
