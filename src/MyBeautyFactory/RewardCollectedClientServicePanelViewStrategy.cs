/*
 * Draws the state after a reward is collected: the panel is cleared, the symbol icon, state text
 * and plain reward amounts are set, and the collected graphics wrapper, center info, badge,
 * symbol, left background part and center slot are shown on a bright background. No button is
 * shown. The symbol touch callbacks are set last.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class RewardCollectedClientServicePanelViewStrategy : ClientServicePanelViewStrategy
    {
        public override void SetView(ClientServicePanelData clientServicePanelData,
            ClientServicePanelUI clientServicePanelUI)
        {
            ClearPanel(clientServicePanelUI);

            clientServicePanelUI.SetFacilitySymbolIconIcon(clientServicePanelData.facilitySymbolSprite);
            clientServicePanelUI.SetServiceStateLabel(clientServicePanelData.serviceStateText);
            clientServicePanelUI.SetServicExpAmountText(clientServicePanelData.expRewardAmount);
            clientServicePanelUI.SetServiceCoinsAmountText(clientServicePanelData.coinsRewardAmount);

            clientServicePanelUI.SetBg(false);
            // The collected graphics wrapper is turned on only here.
            clientServicePanelUI.SetRewardCollectedGfxWrapperActive(true);
            clientServicePanelUI.SetCenterServiceInfoActive(true);
            clientServicePanelUI.SetServiceStateLabelActive(true);
            clientServicePanelUI.SetServiceStateLabelActive(true);
            clientServicePanelUI.SetRewardCollectedBadgeActive(true);
            clientServicePanelUI.SetFacilityIconSymbolActive(true);
            clientServicePanelUI.SetLeftBgPartObjectActive(true);
            clientServicePanelUI.SetCenterSlotActive(true);


            clientServicePanelUI.SetOnPointerUpFacilitySymbol(clientServicePanelData.onPointerUp);
            clientServicePanelUI.SetOnPointerDownFacilitySymbol(clientServicePanelData.onPointerDown);
        }
    }
}
