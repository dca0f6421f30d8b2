/*
 * Fills a CCV3 treatment info panel for the missing-facility state. ClearPanel runs first, then
 * the room name, facility image, buy and shelf buttons, rewards, icons, next-treatment arrow and
 * selection frame are set. Finally the other-state panel, the missing-facility text and the buy
 * button are switched on.
 */
using UnityEngine;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class MissingFacilityCCV3TreatmentInfoPanelViewStrategy : CCV3TreatmentInfoPanelViewStrategy
    {
        public override void SetView(CCV3TreatmentInfoPanelData data, CCV3TreatmentInfoPanelUI panel)
        {
            ClearPanel(panel);
            panel.SetTreatmentRoomNameText(data.treatmentRoomNameTerm);
            panel.SetServiceFacilityImage(data.treatmentRoomMiniature);
            panel.SetActionButtonBuy(data.actionButtonBuyData);
            panel.SetEnhancedShelfButton(data.shelfButton);
            panel.SetExperianceTextAmount(data.ExperianceReward);
            panel.SetCointsTextAmount(data.CointsReward);
            panel.SetCurrentTreatmentIconWhite(data.currentTreatmentIconWhite);
            panel.SetCurrentTreatmentIconGrey(data.currentTreatmentIconGrey);
            panel.SetNextTreatmentArrowPosition(data.TreatmentIndex, data.selectionType);
            panel.SetSelectionFrame(data.selectionType);

            // Unlike the progress and send-to strategies, no send button is bound here.
            panel.SetOtherStateTreatmentPanelActive(true);
            panel.SetMissingFacilityTextActive(true);
            panel.SetActionButtonBuyActiveGameObject(true);
        }
    }
}
