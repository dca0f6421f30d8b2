/*
 * Fills the edit offer popup for an offer that is already advertised. It clears the popup and
 * copies the icon, amount, price, close action and remove action. It then shows the advertised
 * tag, checkmark and text, and hides the advertise button.
 */
namespace MyBeautyFactory
{
    public class EditAdvertisedOfferViewStrategy : EditOfferPopupViewStrategy
    {
        public override void SetView(IEditOfferPopupData editOfferPopupData,
                                     EditOfferPopupUI editOfferPopupUI)
        {
            // Any other data type throws InvalidCastException here; the controller routes only
            // EditAdvertisedOfferData to this strategy.
            var data = (EditAdvertisedOfferData) editOfferPopupData;

            ClearPopup(editOfferPopupUI);

            editOfferPopupUI.SetItemIcon(data.ItemIcon);
            editOfferPopupUI.SetItemAmount(data.ItemAmount);
            editOfferPopupUI.SetOfferPrice(data.OfferPrice);
            editOfferPopupUI.SetCloseButton(data.OnButtonExit);
            editOfferPopupUI.SetRemoveOfferButton(data.OnRemoveOfferAction,
                                                  data.RemoveOfferPrice);

            editOfferPopupUI.SetAdvertisedTagActive(true);
            editOfferPopupUI.SetAdvertisedCheckmarkActive(true);
            editOfferPopupUI.SetAdvertisedTextActive(true);
            editOfferPopupUI.SetAdvertiseButtonActive(false);
        }
    }
}
