/*
 * Opens the dismiss popup for one character. In the data it builds, the close and cancel buttons
 * both exit and then call onCancel, while confirm exits and then calls onDismiss. It also
 * subscribes to the client controller's discharge event, so the popup closes itself if that same
 * character is discharged while it is open. Every Exit unsubscribes again, and null info closes
 * the popup at once.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ClientDismissPopupInitializer : UIInitializer
    {
        [SerializeField]
        private ClientDismissPopupController popupController;

        private HospitalCharacterInfo tmpInfo;


        public void Initialize(HospitalCharacterInfo info, UnityAction onDismiss, UnityAction onCancel)
        {
            // AddListeners removes before adding, so calling Initialize again still leaves a
            // single subscription.
            AddListeners();
            this.tmpInfo = info;
            if (info != null)
            {
                var data = new ClientDismissPopupData
                {
                    customerAvatarData = info.GetCustomerAvatarData(false),
                    customerAvatarPrefab = info.Sex == 0 ? ResourcesHolder.Get().FemaleCustomerAvatar : ResourcesHolder.Get().MaleCustomerAvatar,
                    onExitButton = () => { Exit(); if (onCancel != null) { onCancel(); } },
                    onCancelButton = () => { Exit(); if (onCancel != null) { onCancel(); } },
                    onConfirmButton = () => { Exit(); if (onDismiss != null) { onDismiss(); } }
                };
                // The avatar data is given isPremium = true whatever GetCustomerAvatarData
                // returned.
                data.customerAvatarData.isPremium = true;
                popupController.Initialize(data);
            }
            else
            {
                // With no character there is nothing to show, and Exit also drops the listener
                // added above.
                Exit();
            }
        }

        private void AddListeners()
        {
            RemoveListeners();
            ReferenceHolder.Get().clientController.OnClientDischarge += ClientController_OnClientDischarge;
        }

        private void RemoveListeners()
        {
            ReferenceHolder.Get().clientController.OnClientDischarge -= ClientController_OnClientDischarge;
        }

        private void ClientController_OnClientDischarge(HospitalCharacterInfo info, Int32 bedID)
        {
            // The comparison is by reference, so the discharge of any other character is ignored.
            if (info == tmpInfo)
            {
                Exit();
            }
        }

        public override void Exit()
        {
            // The listener is removed before the panel closes, so a closed popup no longer reacts
            // to discharges.
            RemoveListeners();
            UIManager.onClosePanel(UiPanel.ClientDismissPopup);
        }
    }
}
