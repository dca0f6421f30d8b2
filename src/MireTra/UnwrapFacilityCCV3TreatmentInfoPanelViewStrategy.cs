/*
 * Fills a CCV3 treatment info panel for the unwrap-facility state. It makes the same calls, in the
 * same order, as the missing-facility strategy: ClearPanel, then room name, image, buy and shelf
 * buttons, rewards, icons, arrow and frame. It then shows the other-state panel, the
 * missing-facility text and the buy button.
 */
using UnityEngine;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class UnwrapFacilityCCV3TreatmentInfoPanelViewStrategy : CCV3TreatmentInfoPanelViewStrategy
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


            panel.SetOtherStateTreatmentPanelActive(true);
            panel.SetMissingFacilityTextActive(true);
            panel.SetActionButtonBuyActiveGameObject(true);
        }
    }
}
