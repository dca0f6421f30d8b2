/*
 * Drives the popup for editing the player's own market offer. Open stores the order, pauses offer
 * refreshes, reads the icon and amount, builds the view data and shows the panel. The kind of view
 * data depends on whether the order is a live advertised one. For other offers the advertise
 * button offers either a free advert or a paid speed-up, with a one-second countdown that rebuilds
 * the popup when the wait ends. Delete, advertise and speed-up each check diamonds or advert
 * availability, then close the popup and hand the order to the market screen, or they open the
 * diamond shop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class EditOfferInitializer : UIInitializer
    {
        private const string FREE_AD_IN = "EDIT_SALE_FREE_AD";
        private const string EDIT_SALE_TITLE = "EDIT_SALE_TITLE";
        [SerializeField]
        public EditOfferPopupController EditOffer;

        private string amountText;
        private string costText;
        /// <summary>
        /// Formatted countdown text. It is null before the first tick and empty once the wait is
        /// over; both Countdown and UpdateRemainingTimeText treat empty as the signal to stop.
        /// </summary>
        private string Counter;
        private Hospital.PharmacyOrder currentOrder;
        private string DeleteCost;
        private string FreeAdText;
        private Sprite itemIcon;

        public void Open(Hospital.PharmacyOrder order)
        {
            // Local offers return here, before refreshes are paused or any state is touched.
            if (order.isLocalOffer)
            {
                return;
            }
            Hospital.PharmacyManager.Instance.pauseUserOffersRefresh();
            currentOrder = order;
            DeleteCost = ReferenceHolder.Get().Pharmacy.DeleteOfferCost.ToString();
            // SetItemInfo must run first, because InitializeEditOffer reads the itemIcon and
            // amountText it fills.
            SetItemInfo();
            InitializeEditOffer();
            UIManager.onShowPanel(UiPanel.EditOfferPopup);
        }

        public void InitializeEditOffer()
        {
            IEditOfferPopupData data;
            // Only an advertised order that has not expired gets the advertised layout; an expired
            // advertised order is treated like a plain one.
            if (currentOrder.GetType() == typeof(Hospital.PharmacyOrderAdvertised) && !currentOrder.IsExpired())
            {
                data = new EditAdvertisedOfferData();
            }
            else
            {
                data = new EditNotAdvertisedOfferData();
            }
            data.ItemAmount = "x" + amountText;
            data.OfferPrice = currentOrder.pricePerUnit.ToString();
            data.RemoveOfferPrice = ReferenceHolder.Get().Pharmacy.DeleteOfferCost.ToString();
            data.ItemIcon = itemIcon;
            data.OnButtonExit = delegate { Exit(); };
            data.OnRemoveOfferAction = delegate { DeleteOffer(); };
            EditOffer.Initialize(data);
            // This condition is the negation of the earlier one, so the advertise button is set up
            // exactly when the not-advertised data was chosen.
            if (currentOrder.GetType() != typeof(Hospital.PharmacyOrderAdvertised) || (currentOrder.GetType() == typeof(Hospital.PharmacyOrderAdvertised) && currentOrder.IsExpired()))
            {
                var button = EditOffer.GetAdvertiseButton();
                // A positive TimeTillFreeAd means the free advert is still waiting, so the button
                // offers a paid speed-up at SpeedUpCost and shows the remaining time. At zero or
                // below, advertising is free.
                if (ReferenceHolder.Get().Pharmacy.TimeTillFreeAd > 0)
                {
                    button.SetPaidAdvertiseView(delegate { SpeedUp(); }, ReferenceHolder.Get().Pharmacy.SpeedUpCost.ToString(), (int)ReferenceHolder.Get().Pharmacy.TimeTillFreeAd);
                    // The countdown runs alongside the popup and refreshes the timer text once a
                    // second until the wait ends.
                    Timing.RunCoroutine(Countdown());
                }
                else
                {
                    button.SetFreeAdvertiseView(delegate { AdvertiseOffer(); });
                }
            }
        }

        public void UpdateRemainingTimeText()
        {
            // An empty Counter means the countdown finished, so the popup is rebuilt and the
            // advertise button can switch to its free view.
            if (!string.Equals(Counter, string.Empty))
            {
                EditOffer.GetAdvertiseButton().SetAdvertiseTimer(Counter);
            }
            else
            {
                // The countdown coroutine ends on its own right after this call.
                InitializeEditOffer();
                return;
            }
        }

        public override void Exit()
        {
            UIManager.onClosePanel(UiPanel.EditOfferPopup);
        }

        private void SetItemInfo()
        {
            // The sprite is looked up by the order's medicine; the amount text is later shown with
            // an "x" prefix.
            itemIcon = ResourcesHolder.Get().GetSpriteForCure(currentOrder.medicine);
            costText = currentOrder.pricePerUnit.ToString();
            amountText = currentOrder.amount.ToString();
        }

        public void DeleteOffer()
        {
            // The diamond check only gates the removal; this method does not deduct
            // DeleteOfferCost.
            if (GameState.Get().DiamondAmount >= ReferenceHolder.Get().Pharmacy.DeleteOfferCost)
            {
                Exit();
                // The popup closes first, then the market screen removes currentOrder.
                UIManager.onGetPanelReference(UiPanel.MarketScreen).GetComponent<MarketInitializer>().RemoveOffer(null, currentOrder);
            }
            else
            {
                // When diamonds are short, the analytics funnel is tagged and the shop opens on
                // its diamond section with an empty callback.
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(IAPShopSection.sectionDiamonds, () => { });
                UIManager.onShowPanel(UiPanel.IAPShopPopup);
            }
        }

        public void AdvertiseOffer()
        {
            // UseAdvert decides whether an advert can be used; when it returns false the popup
            // stays open and nothing changes.
            if (ReferenceHolder.Get().Pharmacy.UseAdvert())
            {
                Exit();
                // The free-ad wait is restarted before the market screen modifies the offer.
                ReferenceHolder.Get().Pharmacy.SetTimeTillFreeAd();
                UIManager.onGetPanelReference(UiPanel.MarketScreen).GetComponent<MarketInitializer>().ModifyPlayerOffer(null, currentOrder);
            }
        }

        private IEnumerator<float> Countdown()
        {
            // time is a local budget of ticks that drops by one each second, while the label is
            // read again from TimeTillFreeAd on each tick.
            var time = ReferenceHolder.Get().Pharmacy.TimeTillFreeAd;
            // Null is not equal to string.Empty, so the loop is entered at least once.
            Counter = null;
            while (!string.Equals(Counter, string.Empty))
            {
                // Example: time 3 gives three ticks of timer updates. On the fourth tick Counter
                // becomes empty, the loop ends after its wait, and the final
                // UpdateRemainingTimeText rebuilds the popup.
                if (time > 0)
                {
                    Counter = UIController.GetFormattedTime((int)ReferenceHolder.Get().Pharmacy.TimeTillFreeAd);
                    FreeAdText = I2.Loc.ScriptLocalization.Get(FREE_AD_IN);
                    UpdateRemainingTimeText();
                    time--;
                }
                else
                {
                    Counter = string.Empty;
                    FreeAdText = string.Empty;
                }
                yield return Timing.WaitForSeconds(1f);
            }
            UpdateRemainingTimeText();
        }

        public void SpeedUp()
        {
            // Unlike DeleteOffer, this path deducts SpeedUpCost itself. It then restarts the
            // free-ad wait and passes the order to the market screen, as AdvertiseOffer does.
            if (GameState.Get().DiamondAmount >= ReferenceHolder.Get().Pharmacy.SpeedUpCost)
            {
                GameState.Get().RemoveDiamonds(ReferenceHolder.Get().Pharmacy.SpeedUpCost, EconomySource.PharmacyAdvert);
                ReferenceHolder.Get().Pharmacy.SetTimeTillFreeAd();
                Exit();
                UIManager.onGetPanelReference(UiPanel.MarketScreen).GetComponent<MarketInitializer>().ModifyPlayerOffer(null, currentOrder);
            }
            else
            {
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(IAPShopSection.sectionDiamonds, () => { });
                UIManager.onShowPanel(UiPanel.IAPShopPopup);
            }
        }

        /// <summary>
        /// A parameterless entry point for UI buttons that does the same as Exit.
        /// </summary>
        public void ButtonExit()
        {
            Exit();
        }
    }
}
