/*
 * Copies a CustomerCardData onto a CustomerCardUI in one pass. Bookmarks, avatar, button handlers,
 * labels, gift icon and package tooltip are set first, and then the visibility of the navigation
 * and gift buttons is decided.
 */
namespace MyBeautyFactory
{
    public class CustomerCardViewStrategy
    {
        public void SetView(CustomerCardData customerCardData, CustomerCardUI customerCardUI)
        {
            customerCardUI.SetBookmarks(customerCardData.serviceBookmarkData);
            customerCardUI.SetCustomerAvatar(customerCardData.customerAvatarPrefab, customerCardData.customerAvatarData);
            customerCardUI.SetPreviousCustommerButton(customerCardData.onPreviousCustomerButtonClicked);
            customerCardUI.SetNextCustomerButton(customerCardData.onNextCustomerButtonClicked);
            customerCardUI.SetCloseButton(customerCardData.onCloseButtonClicked);
            customerCardUI.SetDiscardButton(customerCardData.discardButtonData);
            customerCardUI.SetCustomerNameLabel(customerCardData.customerName);
            customerCardUI.SetCustomerInfoLabel(customerCardData.customerInfo);
            customerCardUI.SetGiftIcon(customerCardData.giftIconSprite);
            customerCardUI.SetPackageTooltip(customerCardData.tooltipData);
            // A navigation button is shown only when its click handler is non-null, so leaving the
            // action null both hides the button and leaves it without a handler.
            customerCardUI.SetPreviousCustomerButtonActive(customerCardData.onPreviousCustomerButtonClicked != null);
            customerCardUI.SetNextCustomerButtonActive(customerCardData.onNextCustomerButtonClicked != null);
            customerCardUI.SetGiftButtonActive(customerCardData.isGiftButtonVisible);
        }
    }
}
