/*
 * Holds the values for the edit popup of an offer that is already advertised.
 * EditOfferPopupController picks the view strategy by this exact runtime type, so the type itself,
 * not any field, selects the advertised layout. The text fields default to empty strings rather
 * than null, so an unset value shows as blank text.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class EditAdvertisedOfferData : IEditOfferPopupData
    {
        private Sprite itemIcon;

        private string itemAmount = string.Empty;

        private string offerPrice = string.Empty;

        /// <summary>
        /// This is the price text passed together with OnRemoveOfferAction to the popup's remove
        /// button.
        /// </summary>
        private string removeOfferPrice = string.Empty;

        /// <summary>
        /// This is wired to the popup's close button by the strategy.
        /// </summary>
        private UnityAction onButtonExit;

        private UnityAction onRemoveOfferAction;

        public string ItemAmount
        {
            get
            {
                return itemAmount;
            }

            set
            {
                itemAmount = value;
            }
        }

        public string OfferPrice
        {
            get
            {
                return offerPrice;
            }

            set
            {
                offerPrice = value;
            }
        }

        public string RemoveOfferPrice
        {
            get
            {
                return removeOfferPrice;
            }

            set
            {
                removeOfferPrice = value;
            }
        }

        public Sprite ItemIcon
        {
            get
            {
                return itemIcon;
            }

            set
            {
                itemIcon = value;
            }
        }

        public UnityAction OnButtonExit
        {
            get
            {
                return onButtonExit;
            }

            set
            {
                onButtonExit = value;
            }
        }

        public UnityAction OnRemoveOfferAction
        {
            get
            {
                return onRemoveOfferAction;
            }

            set
            {
                onRemoveOfferAction = value;
            }
        }
    }
}
