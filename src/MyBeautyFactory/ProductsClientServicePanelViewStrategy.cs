/*
 * Draws the state where products are needed: the panel is cleared, then the green button, symbol
 * icon, state text, reward amounts and required item slots are filled and shown on a bright
 * background. The symbol touch callbacks are set last.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductsClientServicePanelViewStrategy : ClientServicePanelViewStrategy
    {
        public override void SetView(ClientServicePanelData clientServicePanelData,
            ClientServicePanelUI clientServicePanelUI)
        {
            ClearPanel(clientServicePanelUI);

            clientServicePanelUI.SetGreenButton(clientServicePanelData.greenButtonData);
            clientServicePanelUI.SetFacilitySymbolIconIcon(clientServicePanelData.facilitySymbolSprite);
            clientServicePanelUI.SetServiceStateLabel(clientServicePanelData.serviceStateText);
            clientServicePanelUI.SetServicExpAmountText(clientServicePanelData.expRewardAmount);
            clientServicePanelUI.SetServiceCoinsAmountText(clientServicePanelData.coinsRewardAmount);
            // requiredItemsSlotsData must match the panel's slot count, or SetItems leaves the
            // slots unchanged; a null array throws.
            clientServicePanelUI.SetItems(clientServicePanelData.requiredItemsSlotsData);

            clientServicePanelUI.SetBg(false);
            // Only the items panel is shown, not the facility icon or name.
            clientServicePanelUI.SetItemsPanelActive(true);
            clientServicePanelUI.SetGreenButtonActive(true);
            clientServicePanelUI.SetServiceStateLabelActive(true);
            clientServicePanelUI.SetRewardCoinsObjectActive(true);
            clientServicePanelUI.SetRewardExpObjectActive(true);
            clientServicePanelUI.SetFacilityIconSymbolActive(true);
            clientServicePanelUI.SetLeftBgPartObjectActive(true);

            clientServicePanelUI.SetOnPointerUpFacilitySymbol(clientServicePanelData.onPointerUp);
            clientServicePanelUI.SetOnPointerDownFacilitySymbol(clientServicePanelData.onPointerDown);
        }
    }
}
