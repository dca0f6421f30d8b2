/*
 * Draws the state where a facility is needed: the panel is cleared, then the standard button, the
 * required facility's icon and name, the symbol icon and both reward amounts are filled and shown
 * on a bright background. Content is written before visibility is switched on, and the symbol
 * touch callbacks are set last.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class FacilityClientServicePanelViewStrategy : ClientServicePanelViewStrategy
    {
        public override void SetView(ClientServicePanelData clientServicePanelData,
            ClientServicePanelUI clientServicePanelUI)
        {
            ClearPanel(clientServicePanelUI);

            clientServicePanelUI.SetStandardButton(clientServicePanelData.standardButtonData);
            clientServicePanelUI.SetFacilitySymbolIconIcon(clientServicePanelData.facilitySymbolSprite);
            clientServicePanelUI.SetServicExpAmountText(clientServicePanelData.expRewardAmount);
            // The plain reward labels are used here, not the slot variants.
            clientServicePanelUI.SetServiceCoinsAmountText(clientServicePanelData.coinsRewardAmount);
            // requiredFacilityName supplies the facility name label.
            clientServicePanelUI.SetfacilityNameLabel(clientServicePanelData.requiredFacilityName);
            clientServicePanelUI.SetFacilityIcon(clientServicePanelData.facilitySprite);

            clientServicePanelUI.SetBg(false);
            clientServicePanelUI.SetRequiresLabelActive(true);
            clientServicePanelUI.SetStandardButtonActive(true);
            clientServicePanelUI.SetFacilityIconActive(true);
            clientServicePanelUI.SetfacilityNameLabelActive(true);
            clientServicePanelUI.SetRewardCoinsObjectActive(true);
            clientServicePanelUI.SetRewardExpObjectActive(true);
            clientServicePanelUI.SetFacilityIconSymbolActive(true);
            clientServicePanelUI.SetLeftBgPartObjectActive(true);

            // These come from the data, so a null action may be passed on to the touch handler.
            clientServicePanelUI.SetOnPointerUpFacilitySymbol(clientServicePanelData.onPointerUp);
            clientServicePanelUI.SetOnPointerDownFacilitySymbol(clientServicePanelData.onPointerDown);
        }
    }
}
