/*
 * Top-level view of a client card. It holds the card's buttons, reward widgets and sub-panel
 * controllers, and exposes setters that the ClientCardV3 strategies call to bind handlers,
 * initialize sub-panels and toggle them. It also defines SelectionType, which the treatment info
 * panel and the slots read to choose frame sprites and the arrow position table.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MireTra;

namespace MyBeautyFactory
{
    public class ClientCardV3UI : MonoBehaviour
    {
        /// <summary>
        /// none means no frame. The other two values select the two-treatment or three-treatment
        /// frame sprite and arrow table.
        /// </summary>
        public enum SelectionType
        {
            none,
            twoTreatments,
            threTreatments
        }
        
        [SerializeField] private GameObject rewardAnimationObject;
        [SerializeField] private ButtonUI giftButton;
        [SerializeField] private ButtonUI closeButton;
        [SerializeField] private ButtonUI clientInfoGraphicButton;
        [SerializeField] private ButtonUI nextCustomerButton;
        [SerializeField] private ButtonUI previousCustomerButton;
        [SerializeField] private Localize rewardPackageName;
        /// <summary>
        /// These sub-panel controllers are public, so outside code can reach them directly as well
        /// as through the getters below.
        /// </summary>
        [SerializeField] public CCV3CustomerInfoPanelController customerInfoPanel;
        [SerializeField] public CCV3TreatmentSlotsPanelController treatmentSlotsPanel;
        [SerializeField] public CCV3TreatmentInfoPanelController treatmentInfoPanel;
        [SerializeField] private AvatarClientMessageBubbleController avatarMessageController;
        [SerializeField] private UnknownCustomerPanelController unknownCustomerPanel;

        public void SetRewardAnimationObjectActive(bool setActive) => rewardAnimationObject.SetActive(setActive);

        public void SetPreviousCustomerButtonActive(bool setActive) => previousCustomerButton.gameObject.SetActive(setActive);
        public void SetNextCustomerButtonActive(bool setActive) => nextCustomerButton.gameObject.SetActive(setActive);

        public void SetPreviousCustomerButton(UnityAction OnClick) => previousCustomerButton.SetButton(OnClick);
        public void SetNextCustomerButton(UnityAction OnClick) => nextCustomerButton.SetButton(OnClick);
        public void SetCloseButton(UnityAction OnClick) => closeButton.SetButton(OnClick);
        public void SetGiftButtonButton(UnityAction OnClick) => giftButton.SetButton(OnClick);
        public void SetInfoGraphicButton(UnityAction OnClick) => clientInfoGraphicButton.SetButton(OnClick);

        public void SetRewardPackageNameActive(bool setActive) => rewardPackageName.gameObject.SetActive(setActive);
        /// <summary>
        /// Sets the term on the Localize component; the strategies show the package name but never
        /// set it themselves.
        /// </summary>
        public void SetRewardPackageName(string term) => rewardPackageName.SetTerm(term);

        public void SetCustomerInfoPanel(CCV3CustomerInfoPanelData data) => customerInfoPanel.Initialize(data);

        public void SetTreatmentSlotsPanelActive(bool setActive) => treatmentSlotsPanel.gameObject.SetActive(setActive);
        public void SetTreatmentSlotsPanel(CCV3TreatmentSlotsPanelData data) => treatmentSlotsPanel.Initialize(data);

        public void SetTreatmentInfoPanelActive(bool setActive) => treatmentInfoPanel.gameObject.SetActive(setActive);
        public void SetTreatmentInfoPanel(CCV3TreatmentInfoPanelData data) => treatmentInfoPanel.Initialize(data);

        public void SetAvatarMessagePanel(AvatarClientMessageBubbleData data) => avatarMessageController.Initialize(data);

        /// <summary>
        /// While the unknown-customer panel is shown, the avatar image stops taking raycasts and
        /// its message bubble is hidden. Hiding the panel turns raycasts back on but leaves the
        /// bubble as it was.
        /// </summary>
        public void SetUnknownCustomerPanelActive(bool setActive)
        {
            unknownCustomerPanel.gameObject.SetActive(setActive);
            
            avatarMessageController.GetAvatarClientMessageBubbleUI().SetRaycastTargetOnAvatarImageRaycast(!setActive);

            if (setActive)
                avatarMessageController.GetAvatarClientMessageBubbleUI().SetBubbleMessageActive(false);
        }
        
        public void SetUnknownCustomerPanel(UnknownCustomerPanelData data) => unknownCustomerPanel.Initialize(data);


        public CCV3TreatmentInfoPanelController GetTreatmentInfoPanel() => treatmentInfoPanel;
        public CCV3CustomerInfoPanelController GetCustomerInfoPanel() => customerInfoPanel;
        public UnknownCustomerPanelController GetUnknownCustomerPanel() => unknownCustomerPanel;
        public AvatarClientMessageBubbleController GetAvatarMessagePanel() => avatarMessageController;
    }
}
