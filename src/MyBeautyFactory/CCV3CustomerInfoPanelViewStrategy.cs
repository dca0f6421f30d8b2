/*
 * Two ways of filling the customer info panel, chosen by which strategy object is placed in the
 * panel data. Both begin with ClearPanel, which hides every optional element, and then switch on
 * only what their case needs. The present-customer strategy shows the avatar, name, info, timer
 * and dismiss button. The unknown-customer strategy removes the avatar and shows the placeholder
 * and question mark.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleUI;
using SmartUI;

namespace MyBeautyFactory
{
    public abstract class CCV3CustomerInfoPanelViewStrategy
    {
        public abstract void SetView(CCV3CustomerInfoPanelData data, CCV3CustomerInfoPanelUI panel);

        /// <summary>
        /// Resets to a known all-hidden state so elements turned on by a previous strategy do not
        /// leak into the next view.
        /// </summary>
        public void ClearPanel(CCV3CustomerInfoPanelUI panel)
        {
            panel.SetCustomerNameLabelActive(false);
            panel.SetCustomerInfoLabelActive(false);
            panel.SetUnknownCustomerAvatarActive(false);
            panel.SetTimerContentActive(false);
            panel.SetQuestionMarkActive(false);
            panel.SetDismissButtonActive(false);
        }
    }

    public class PresentCustomerCCV3CustomerInfoPanelViewStrategy : CCV3CustomerInfoPanelViewStrategy
    {
        public override void SetView(CCV3CustomerInfoPanelData data, CCV3CustomerInfoPanelUI panel)
        {
            // Cleared first because the same panel may switch from the unknown view to this one.
            ClearPanel(panel);

            panel.SetCustomerAvatar(data.customerAvatarPrefab, data.customerAvatarData);
            panel.SetCustomerNameLabel(data.customerName);
            panel.SetCustomerInfoLabel(data.customerInfo);

            panel.SetTimerText(data.timeLeft);

            panel.SetCustomerNameLabelActive(true);
            panel.SetCustomerInfoLabelActive(true);
            panel.SetTimerContentActive(true);

            panel.SetDismissButtonAction(data.onDismissButtonClick);
            // dismissButtonActive defaults to true in the data, so the button shows unless the
            // caller turns it off.
            panel.SetDismissButtonActive(data.dismissButtonActive);  
        }
    }

    public class UnknownCustomerCCV3CustomerInfoPanelViewStrategy : CCV3CustomerInfoPanelViewStrategy
    {
        public override void SetView(CCV3CustomerInfoPanelData data, CCV3CustomerInfoPanelUI panel)
        {
            ClearPanel(panel);

            // Passing nulls destroys any earlier avatar and spawns none.
            panel.SetCustomerAvatar(null, null);
            panel.SetUnknownCustomerAvatarActive(true);
            panel.SetQuestionMarkActive(true);
        }
    }
}
