/*
 * Draws the state where a reward can be taken: the panel is cleared, then the green button, symbol
 * icon and state text are set and the reward amounts go into the slot labels. The center slot and
 * both reward slots are shown on a bright background, with the symbol touch callbacks set last.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class RewardClientServicePanelViewStrategy : ClientServicePanelViewStrategy
    {
        public override void SetView(ClientServicePanelData clientServicePanelData,
            ClientServicePanelUI clientServicePanelUI)
        {
            ClearPanel(clientServicePanelUI);

            clientServicePanelUI.SetGreenButton(clientServicePanelData.greenButtonData);
            clientServicePanelUI.SetFacilitySymbolIconIcon(clientServicePanelData.facilitySymbolSprite);
            clientServicePanelUI.SetServiceStateLabel(clientServicePanelData.serviceStateText);
            // The Slot variants are used so the amounts appear in the reward slots this state
            // shows, not in the plain reward objects.
            clientServicePanelUI.SetServicExpAmountSlotText(clientServicePanelData.expRewardAmount);
            clientServicePanelUI.SetServiceCoinsSlotAmountText(clientServicePanelData.coinsRewardAmount);

            clientServicePanelUI.SetBg(false);
            clientServicePanelUI.SetGreenButtonActive(true);
            clientServicePanelUI.SetServiceStateLabelActive(true);
            clientServicePanelUI.SetFacilityIconSymbolActive(true);
            clientServicePanelUI.SetLeftBgPartObjectActive(true);
            clientServicePanelUI.SetCenterSlotActive(true);
            clientServicePanelUI.SetExpRewardSlotActive(true);
            clientServicePanelUI.SetCoinsRewardSlotActive(true);
            clientServicePanelUI.SetRewardCollectedBadgeActive(false);

            clientServicePanelUI.SetOnPointerUpFacilitySymbol(clientServicePanelData.onPointerUp);
            clientServicePanelUI.SetOnPointerDownFacilitySymbol(clientServicePanelData.onPointerDown);
        }
    }
}
