/*
 * Fills a CCV3 treatment info panel for the send-to state. After ClearPanel it sets the room name,
 * the required medicines list, the send button, the enhancement close and shop actions, the shelf
 * button, rewards, icons, frame and arrow. It then sets the required time and the cures-ready
 * indicator, and shows the medicines list and the current-treatment panel.
 */
using UnityEngine;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class SendToCCV3TreatmentInfoPanelViewStrategy : CCV3TreatmentInfoPanelViewStrategy
    {
        public override void SetView(CCV3TreatmentInfoPanelData data, CCV3TreatmentInfoPanelUI panel)
        {
            ClearPanel(panel);
            panel.SetTreatmentRoomNameText(data.treatmentRoomNameTerm);
            panel.SetrequiredMedicinesList(data.requiredMedicinesData);
            panel.SetActionButtonSend(data.actionButtonSendData);
            panel.SetEnhancementCloseButton(data.enhancementCloseButtonAction);
            panel.SetEnhancementShopButton(data.enhancementShopButtonAction);
            panel.SetEnhancedShelfButton(data.shelfButton);
            panel.SetExperianceTextAmount(data.ExperianceReward);
            panel.SetCointsTextAmount(data.CointsReward);
            panel.SetCurrentTreatmentIconWhite(data.currentTreatmentIconWhite);
            panel.SetCurrentTreatmentIconGrey(data.currentTreatmentIconGrey);
            panel.SetSelectionFrame(data.selectionType);
            panel.SetNextTreatmentArrowPosition(data.TreatmentIndex, data.selectionType);


            panel.SetRequiredTimeText(data.requiredTime);
            // This indicator's visibility follows data.curesReady, while the other toggles below
            // are forced on.
            panel.SetCuresReadyIndicatorActive(data.curesReady);
            panel.SetRequiredMedicinesListActive(true);
            panel.SetCurrentTreatmentPanelActive(true);

        }
    }
}
