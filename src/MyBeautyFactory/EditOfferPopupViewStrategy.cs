/*
 * Base for strategies that fill an EditOfferPopupUI from an IEditOfferPopupData. Each subclass
 * implements SetView, and ClearPopup gives them a shared reset.
 */
namespace MyBeautyFactory
{
    using SimpleUI;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    public abstract class EditOfferPopupViewStrategy
    {
        protected EditOfferPopupViewStrategy()
        {
        }
        public abstract void SetView(IEditOfferPopupData editOfferPopupData, EditOfferPopupUI editOfferPopupUI);

        /// <summary>
        /// Hides the advertise button, the advertised tag and the checkmark, and leaves the
        /// advertised text as it is.
        /// </summary>
        protected void ClearPopup(EditOfferPopupUI editOfferPopupUI)
        {
            editOfferPopupUI.SetAdvertiseButtonActive(false);
            editOfferPopupUI.SetAdvertisedTagActive(false);
            editOfferPopupUI.SetAdvertisedCheckmarkActive(false);
        }
    }
}
