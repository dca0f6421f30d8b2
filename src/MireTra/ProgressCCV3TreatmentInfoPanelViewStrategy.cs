/*
 * Fills a CCV3 treatment info panel for a treatment in progress. After ClearPanel it binds both
 * the send and buy buttons, along with the room name, image, shelf button, rewards, icons,
 * selection frame and arrow. It then shows the other-state panel, the in-progress text, the
 * progress bar and the buy button.
 */
using UnityEngine;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class ProgressCCV3TreatmentInfoPanelViewStrategy : CCV3TreatmentInfoPanelViewStrategy
    {
        public override void SetView(CCV3TreatmentInfoPanelData data, CCV3TreatmentInfoPanelUI panel)
        {
            ClearPanel(panel);
            panel.SetTreatmentRoomNameText(data.treatmentRoomNameTerm);
            panel.SetServiceFacilityImage(data.treatmentRoomMiniature);
            // The send button is bound here, but only the buy button's GameObject is switched on
            // below.
            panel.SetActionButtonSend(data.actionButtonSendData);
            panel.SetActionButtonBuy(data.actionButtonBuyData);
            panel.SetEnhancedShelfButton(data.shelfButton);
            panel.SetExperianceTextAmount(data.ExperianceReward);
            panel.SetCurrentTreatmentIconWhite(data.currentTreatmentIconWhite);
            panel.SetCurrentTreatmentIconGrey(data.currentTreatmentIconGrey);
            panel.SetCointsTextAmount(data.CointsReward);
            panel.SetSelectionFrame(data.selectionType);
            panel.SetNextTreatmentArrowPosition(data.TreatmentIndex, data.selectionType);

            panel.SetOtherStateTreatmentPanelActive(true);
            panel.SetTreatmentInProgressTextActive(true);
            panel.SetProgressbarActive(true);
            panel.SetActionButtonBuyActiveGameObject(true);
        }
    }
}
