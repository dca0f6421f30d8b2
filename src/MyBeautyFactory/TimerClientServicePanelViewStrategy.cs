/*
 * Draws a service that is running on a timer: the panel is cleared, then the standard button,
 * symbol and timer icons, state text, reward amounts and progress bar are filled. After that the
 * timer icon, button, state label, bar, rewards, symbol, timer symbol, left background part and
 * center slot are shown on a bright background. The progress bar is given its values before it is
 * made visible. The symbol touch callbacks are set last.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class TimerClientServicePanelViewStrategy : ClientServicePanelViewStrategy
    {
        public override void SetView(ClientServicePanelData clientServicePanelData,
            ClientServicePanelUI clientServicePanelUI)
        {
            ClearPanel(clientServicePanelUI);

            clientServicePanelUI.SetStandardButton(clientServicePanelData.standardButtonData);
            clientServicePanelUI.SetFacilitySymbolIconIcon(clientServicePanelData.facilitySymbolSprite);
            // Both the plain and timer symbol images get facilitySymbolSprite; there is no
            // separate timer sprite in the data.
            clientServicePanelUI.SetFacilityTimerIcon(clientServicePanelData.facilitySymbolSprite);
            clientServicePanelUI.SetServiceStateLabel(clientServicePanelData.serviceStateText);
            clientServicePanelUI.SetServicExpAmountText(clientServicePanelData.expRewardAmount);
            clientServicePanelUI.SetServiceCoinsAmountText(clientServicePanelData.coinsRewardAmount);
            // serviceTimePast and serviceTimeTotal go to the time bar with onInit true, the only
            // shown caller to pass true.
            clientServicePanelUI.SetProgressbar(clientServicePanelData.serviceTimePast,
                clientServicePanelData.serviceTimeTotal, true);

            clientServicePanelUI.SetBg(false);
            clientServicePanelUI.SetTimerIconActive(true);
            clientServicePanelUI.SetStandardButtonActive(true);
            clientServicePanelUI.SetServiceStateLabelActive(true);
            // Enabled after SetProgressbar so the bar already holds its values when shown.
            clientServicePanelUI.SetProgressbarActive(true);
            clientServicePanelUI.SetRewardCoinsObjectActive(true);
            clientServicePanelUI.SetRewardExpObjectActive(true);
            clientServicePanelUI.SetFacilityIconSymbolActive(true);
            clientServicePanelUI.SetLeftBgPartObjectActive(true);
            clientServicePanelUI.SetCenterSlotActive(true);
            clientServicePanelUI.SetFacilityIconSymbolTimerActive(true);

            clientServicePanelUI.SetOnPointerUpFacilitySymbol(clientServicePanelData.onPointerUp);
            clientServicePanelUI.SetOnPointerDownFacilitySymbol(clientServicePanelData.onPointerDown);
        }
    }
}
