/*
 * Chooses how a client card is drawn for the customer's state. Each strategy starts with
 * ClearPanel, then binds every button handler, and shows the previous and next buttons only when a
 * handler exists. The present-customer strategy initializes the slots, avatar and treatment info
 * panels and shows them along with the reward widgets. The unknown-customer strategy initializes
 * only the customer info and unknown-customer panels, and shows that panel and the reward package
 * name, leaving the treatment panels and the reward animation hidden.
 */
namespace MyBeautyFactory
{
    public abstract class ClientCardV3ViewStrategy
    {
        public abstract void SetView(ClientCardV3Data data, ClientCardV3UI panel);

        /// <summary>
        /// Calling SetUnknownCustomerPanelActive(false) here also turns avatar raycasts back on, so
        /// a card that switches from unknown to present gets a clickable avatar again.
        /// </summary>
        public void ClearPanel(ClientCardV3UI panel)
        {
            panel.SetRewardAnimationObjectActive(false);

            panel.SetRewardPackageNameActive(false);

            panel.SetTreatmentSlotsPanelActive(false);
            panel.SetTreatmentInfoPanelActive(false);
            
            panel.SetUnknownCustomerPanelActive(false);
        }
    }

    public class PresentCustomerClientCardV3ViewStrategy : ClientCardV3ViewStrategy
    {
        public override void SetView(ClientCardV3Data data, ClientCardV3UI panel)
        {
            ClearPanel(panel);
            
            panel.SetPreviousCustomerButton(data.onPreviousCustomerButtonClick);
            panel.SetNextCustomerButton(data.onNextCustomerButtonClick);
            panel.SetCloseButton(data.onCloseButtonClick);
            panel.SetGiftButtonButton(data.onGiftButtonClick);
            panel.SetInfoGraphicButton(data.onClientInfoGraphicButtonClick);
            
            panel.SetCustomerInfoPanel(data.customerInfoPanelData);
            panel.SetTreatmentSlotsPanel(data.treatmentSlotsPanelData);
            panel.SetAvatarMessagePanel(data.avatarClientMessageBubbleData);
            // The sub-panels are initialized while ClearPanel still has them hidden, and are shown
            // at the end.
            panel.SetTreatmentInfoPanel(data.treatmentInfoPanelData);
            
            // A null handler hides the matching button instead of leaving it clickable with
            // nothing bound.
            panel.SetPreviousCustomerButtonActive(data.onPreviousCustomerButtonClick != null);
            panel.SetNextCustomerButtonActive(data.onNextCustomerButtonClick != null);
 
            panel.SetRewardAnimationObjectActive(true);

            panel.SetRewardPackageNameActive(true);

            panel.SetTreatmentSlotsPanelActive(true);
            panel.SetTreatmentInfoPanelActive(true);
        }
    }

    /// <summary>
    /// The avatar panel is not initialized here, so it keeps whatever an earlier strategy set.
    /// </summary>
    public class UnknownCustomerClientCardV3ViewStrategy : ClientCardV3ViewStrategy
    {
        public override void SetView(ClientCardV3Data data, ClientCardV3UI panel)
        {
            // The gift button handler is rebound here, so it never keeps a handler a previous
            // strategy set.
            ClearPanel(panel);
            
            panel.SetPreviousCustomerButton(data.onPreviousCustomerButtonClick);
            panel.SetNextCustomerButton(data.onNextCustomerButtonClick);
            panel.SetCloseButton(data.onCloseButtonClick);
            panel.SetGiftButtonButton(data.onGiftButtonClick);
            panel.SetInfoGraphicButton(data.onClientInfoGraphicButtonClick);

            panel.SetCustomerInfoPanel(data.customerInfoPanelData);
            panel.SetUnknownCustomerPanel(data.unknownCustomerPanelData);
            
            panel.SetPreviousCustomerButtonActive(data.onPreviousCustomerButtonClick != null);
            panel.SetNextCustomerButtonActive(data.onNextCustomerButtonClick != null);
            
            // Showing this panel also disables avatar raycasts and hides the avatar's message
            // bubble.
            panel.SetUnknownCustomerPanelActive(true);

            panel.SetRewardPackageNameActive(true);
        }
    }
}
