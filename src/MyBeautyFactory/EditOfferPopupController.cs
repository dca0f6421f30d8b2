/*
 * Passes edit offer popup data to its UI through a view strategy chosen by the data's runtime
 * type. Creation activates the object and runs the strategy, and destruction hides it.
 * GetAdvertiseButton gives direct access to the popup's advertise button, or null with an error
 * when there is no UI.
 */
using System;
using System.Collections.Generic;

namespace MyBeautyFactory
{
    public class EditOfferPopupController
            : SmartUI.IItemViewHolder<IEditOfferPopupData, EditOfferPopupUI>
    {
        /// <summary>
        /// The lookup uses GetType, so only these two exact classes match. A subclass of either
        /// class finds no strategy and only logs an error, and a new data type needs its own entry
        /// here.
        /// </summary>
        private IDictionary<Type, EditOfferPopupViewStrategy> strategies
            = new Dictionary<Type, EditOfferPopupViewStrategy>()
            {
                { typeof(EditAdvertisedOfferData), new EditAdvertisedOfferViewStrategy() },
                { typeof(EditNotAdvertisedOfferData), new EditNotAdvertisedOfferViewStrategy() }
            };

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(IEditOfferPopupData editOfferPopupData)
        {
            var popupUI = GetPopupUI();

            if (popupUI == null)
            {
                UnityEngine.Debug.LogError("ui is null");
                return;
            }

            if (strategies.TryGetValue(editOfferPopupData.GetType(),
                                       out var strategy))
            {
                strategy.SetView(editOfferPopupData, popupUI);
            }
            else
            {
                UnityEngine.Debug.LogError("View strategy not found");
            }
        }

        public EditOfferAdvertiseButtonUI GetAdvertiseButton()
        {
            var popupUI = GetPopupUI();

            if (popupUI == null)
            {
                UnityEngine.Debug.LogError("ui is null");
                return null;
            }

            return popupUI.GetAdvertiseButton();
        }
    }
}
