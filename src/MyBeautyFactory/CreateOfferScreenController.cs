/*
 * Acts as the view holder for the create-offer screen. On creation it activates the object and
 * draws the data through a CreateOfferScreenViewStrategy; on destroy it deactivates it. The other
 * methods forward to CreateOfferScreenUI. The panel getters return null when no UI exists, while
 * RefreshScrollposition, GetSlotsSpawner, SetSmountBar, SetStorageIcon, SetStorageInfoVisible and
 * SetCapacityLabel use the UI unchecked, so they need it to exist.
 */
using UnityEngine;
using MireTra;

namespace MyBeautyFactory
{
    public class CreateOfferScreenController : SmartUI.IItemViewHolder<CreateOfferScreenData, CreateOfferScreenUI>
    {
        private CreateOfferScreenViewStrategy view = new CreateOfferScreenViewStrategy();

        public override void OnViewCreate()
        {
            // Reactivation is needed because OnViewDestroy deactivates the object, and it must
            // happen before the view is drawn.
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Protected virtual, so a subclass can change how the data is applied.
        /// </summary>
        protected virtual void SetCardData(CreateOfferScreenData createOfferScrenData)
        {
            var popUI = GetPopupUI();

            if (popUI == null)
            {
                // Unlike the other popup controllers, a missing UI is skipped here without
                // logging.
                return;
            }

            view.SetView(createOfferScrenData, popUI);
        }

        public AdjustOfferPanelUI GetAdjustOfferPanel()
        {
            var cpUI = GetPopupUI();

            if (cpUI == null)
            {
                return null;
            }

            return cpUI.GetAdjustOfferPanel();
        }

        public StorageItemsScrollPanelManager GetStorageItemsScroll()
        {
            var cpUI = GetPopupUI();

            if (cpUI == null)
            {
                return null;
            }

            return cpUI.GetStorageItemsScroll();
        }

        public void RefreshScrollposition()
        {
            var cpUI = GetPopupUI();
            cpUI.RefreshScrollPosition();
        }

        public CurrencyPanelUI GetSoftCurrencyPanel()
        {
            var cpUI = GetPopupUI();

            if (cpUI == null)
            {
                return null;
            }

            return cpUI.GetSoftCurrencyPanel();
        }

        public CurrencyPanelUI GetHardCurrencyPanel()
        {
            var cpUI = GetPopupUI();

            if (cpUI == null)
            {
                return null;
            }

            return cpUI.GetHardCurrencyPanel();
        }

        public EmptySlotsSpawner GetSlotsSpawner()
        {
            var cpUI = GetPopupUI();
            return cpUI.GetSlotsSpawner();
        }

        public void SetSmountBar(int currentAmount, int maxAmount)
        {
            var cpUI = GetPopupUI();
            cpUI.SetAmountBar(currentAmount, maxAmount);
        }

        public void SetStorageIcon(Sprite icon)
        {
            var cpUI = GetPopupUI();
            cpUI.SetStorageIcon(icon);
        }

        public void SetStorageInfoVisible(bool visible)
        {
            var cpUI = GetPopupUI();
            // The amount bar and the capacity label are always shown or hidden together.
            cpUI.SetAmountBarActive(visible);
            cpUI.SetCapacityLabelActive(visible);
        }

        public void SetCapacityLabel(bool isPlantStorage)
        {
            var cpUI = GetPopupUI();
            // Passes the flag through; CreateOfferScreenUI decides what the label shows for each
            // storage kind.
            cpUI.SetCapacityLabel(isPlantStorage);
        }
    }
}
