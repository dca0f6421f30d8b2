/*
 * Draws a client card for a client with several services. After ClearScreen it sets the touch
 * handlers, avatar, navigation, close and door buttons, labels and services counter. Unlike the
 * single-service strategy, it also sets the gift icon, shows the gift container and passes false
 * to SetServiceNameRect.
 */
using MireTra;

namespace MyBeautyFactory
{
    public class MultipleServicesClientCardViewStrategy : ClientCardViewStrategy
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
            clientCardUI.SetGiftIcon(clientCardData.giftIconSprite);
            // The previous and next buttons are shown only when a callback exists, so passing a
            // null callback both unwires and hides that button.
            clientCardUI.SetPreviousCustomerButtonActive(clientCardData.onPreviousCustomerButtonClicked!=null);
            clientCardUI.SetNextCustomerButtonActive(clientCardData.onNextCustomerButtonClicked!=null);
            clientCardUI.SetServiceNameRect(false);
            // The gift container is forced visible for multi-service clients.
            clientCardUI.SetGiftContainerActive(true);
        }
    }
}
