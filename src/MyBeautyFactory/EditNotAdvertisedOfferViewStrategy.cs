/*
 * Fills the edit offer popup for an offer that is not advertised. It copies the same fields as the
 * advertised strategy, then shows the advertise button and hides the advertised text. The tag and
 * checkmark are not set here, so they keep whatever state ClearPopup leaves them in.
 */
namespace MyBeautyFactory
{
    public class EditNotAdvertisedOfferViewStrategy : EditOfferPopupViewStrategy
    {
        public override void SetView(IEditOfferPopupData editOfferPopupData,
                                     EditOfferPopupUI editOfferPopupUI)
        {
            // Any other data type throws InvalidCastException; the controller routes only
            // EditNotAdvertisedOfferData here.
            var data = (EditNotAdvertisedOfferData) editOfferPopupData;

            ClearPopup(editOfferPopupUI);

            editOfferPopupUI.SetItemIcon(data.ItemIcon);
            editOfferPopupUI.SetItemAmount(data.ItemAmount);
            editOfferPopupUI.SetOfferPrice(data.OfferPrice);
            editOfferPopupUI.SetCloseButton(data.OnButtonExit);
            editOfferPopupUI.SetRemoveOfferButton(data.OnRemoveOfferAction,
                                                  data.RemoveOfferPrice);

            editOfferPopupUI.SetAdvertiseButtonActive(true);
            editOfferPopupUI.SetAdvertisedTextActive(false);
        }
    }
}
