/*
 * Resets the dismiss popup and then applies the new data. Nulling the callbacks and clearing the
 * avatar first keeps the previous character's avatar and actions from staying in place.
 */
namespace MyBeautyFactory
{
    public class ClientDismissPopupStrategy
    {
        public void SetView(ClientDismissPopupData data, ClientDismissPopupUI popup)
        {
            // SetCustomerAvatar(null, null) inside ClearView destroys the old avatar; the call
            // just below then makes the new one.
            ClearView(popup);

            popup.SetCustomerAvatar(data.customerAvatarPrefab, data.customerAvatarData);
            popup.SetCloseButton(data.onExitButton);
            popup.SetConfirmButton(data.onConfirmButton);
            popup.SetCancelButton(data.onCancelButton);
        }

        private void ClearView(ClientDismissPopupUI popup)
        {
            popup.SetCloseButton(null);
            popup.SetConfirmButton(null);
            popup.SetCancelButton(null);
            popup.SetCustomerAvatar(null, null);
        }
    }
}
