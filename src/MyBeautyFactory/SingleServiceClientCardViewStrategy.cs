/*
 * Draws a client card for a single-service client with the same fields as the multi-service
 * strategy. It differs by passing true to SetServiceNameRect and by not touching the gift icon or
 * gift container, which keep whatever ClearScreen leaves.
 */
using MireTra;

namespace MyBeautyFactory
{
    public class SingleServiceClientCardViewStrategy : ClientCardViewStrategy
    {
        public override void SetView(ClientCardData clientCardData, ClientCardUI clientCardUI)
        {
            ClearScreen(clientCardUI);

            clientCardUI.SetServicesNameOnPointerDownHandler(clientCardData.onServicesNameTouchDown);
            clientCardUI.SetServicesNameOnPointerUpHandler(clientCardData.onServicesNameTouchUp);
            clientCardUI.SetCustomerAvatar(clientCardData.customerAvatarPrefab, clientCardData.customerAvatarData);
            clientCardUI.SetPreviousCustommerButton(clientCardData.onPreviousCustomerButtonClicked);
            clientCardUI.SetNextCustomerButton(clientCardData.onNextCustomerButtonClicked);
            clientCardUI.SetCloseButton(clientCardData.onCloseButtonClicked);
            clientCardUI.SetDoorButton(clientCardData.discardButtonData);
            clientCardUI.SetCustomerNameLabel(clientCardData.customerName);
            clientCardUI.SetCustomerInfoLabel(clientCardData.customerInfo);
            clientCardUI.SetBundleNameLabel(clientCardData.bundleName);
            clientCardUI.SetServicesCounterLabel(clientCardData.currentServicesCount, clientCardData.maxServicesCount);
            // A null previous or next callback hides that button as well as unwiring it.
            clientCardUI.SetPreviousCustomerButtonActive(clientCardData.onPreviousCustomerButtonClicked!=null);
            clientCardUI.SetNextCustomerButtonActive(clientCardData.onNextCustomerButtonClicked!=null);
            clientCardUI.SetServiceNameRect(true);
        }
    }
}
