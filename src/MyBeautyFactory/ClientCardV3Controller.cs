/*
 * Top-level client card. The controller toggles its GameObject with the view lifecycle and, on
 * creation, passes its data to the data's view strategy, which fills the card. The data gathers
 * the data objects for the card's sub-panels together with the navigation, close, gift and
 * info-graphic callbacks. The sub-panels are customer info, treatment slots, treatment info, the
 * avatar message bubble and the unknown-customer panel. The getters let outside code reach the
 * sub-panel controllers inside the card UI after rendering.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleUI;
using SmartUI;
using MireTra;

namespace MyBeautyFactory
{
    public class ClientCardV3Controller : IItemViewHolder<ClientCardV3Data, ClientCardV3UI>
    {
        #region OverrideMethods
        public override void OnViewCreate() 
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy() 
        {
            gameObject.SetActive(false);
        }
        #endregion

        #region PrivateMethods
        protected virtual void SetCardData(ClientCardV3Data data)
        {
            var panel = GetPopupUI();
            // Requires viewStrategy to be set on the data, or this line throws.
            this.data.viewStrategy.SetView(data, panel);
        }
        #endregion

        #region PublicMethods
        public CCV3TreatmentInfoPanelController GetTreatmentInfoPanel()
        {
            var panel = GetPopupUI();
            return panel.GetTreatmentInfoPanel();
        }

        public ButtonUI2 GetActionButton()
        {
            var panel = GetPopupUI();
            // Goes through the UI's public treatmentInfoPanel field, which must be assigned or
            // this throws.
            return panel.treatmentInfoPanel.GetActionButton();
        }

        public CCV3CustomerInfoPanelController GetCustomerInfoPanel()
        {
            var panel = GetPopupUI();
            return panel.GetCustomerInfoPanel();
        }

        public UnknownCustomerPanelController GetUnknownCustomerPanel()
        {
            var panel = GetPopupUI();
            return panel.GetUnknownCustomerPanel();
        }

        public AvatarClientMessageBubbleController GetAvatarClientMessageBubblePanel()
        {
            var panel = GetPopupUI();
            return panel.GetAvatarMessagePanel();
        }
        #endregion
    }

    /// <summary>
    /// Nesting the sub-panel data lets a single ClientCardV3Data object describe the whole card.
    /// </summary>
    public class ClientCardV3Data
    {
        public ClientCardV3ViewStrategy viewStrategy;
        public UnityAction onPreviousCustomerButtonClick;
        public UnityAction onNextCustomerButtonClick;
        public UnityAction onCloseButtonClick;
        public UnityAction onGiftButtonClick;
        public UnityAction onClientInfoGraphicButtonClick;

        public Sprite rewardPackageIcon;
        /// <summary>
        /// Defaults to "-" when the caller gives no package name term.
        /// </summary>
        public string rewardPackageNameTerm = "-";

        public CCV3CustomerInfoPanelData customerInfoPanelData;
        public CCV3TreatmentSlotsPanelData treatmentSlotsPanelData;
        public CCV3TreatmentInfoPanelData treatmentInfoPanelData;
        public AvatarClientMessageBubbleData avatarClientMessageBubbleData;
        public UnknownCustomerPanelData unknownCustomerPanelData;
    }
}
