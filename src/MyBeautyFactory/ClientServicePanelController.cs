/*
 * Binds one service panel's data to its view as a list item: when the item's view is created it is
 * shown and the data's own viewStrategy draws it, so the strategy object, not this controller,
 * decides which parts appear. GetPopupUI returns the panel view and may be null, in which case
 * nothing is drawn. The progress bar is exposed so callers can update it after the view is set.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ClientServicePanelController : SmartUI.IItemViewHolder<ClientServicePanelData, ClientServicePanelUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            // data is the item's stored value; the same object supplies both the fields and the
            // strategy.
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(ClientServicePanelData clientServicePanelData)
        {
            var popupUI = GetPopupUI();
            if (popupUI == null)
            {
                return;
            }

            // The strategy comes from the stored data, not the parameter, so an override passing
            // other data still uses the stored strategy.
            data.viewStrategy.SetView(clientServicePanelData, popupUI);
        }

        public ProgressBarUI GetProgressBar()
        {
            var popupUI = GetPopupUI();
            if (popupUI == null)
            {
                // Callers must handle null when the panel has no view.
                return null;
            }

            return popupUI.GetBrogressBar();
        }
    }

    /// <summary>
    /// Fields for every panel state; each strategy reads only the ones it shows, so unused fields
    /// may stay unset.
    /// </summary>
    public class ClientServicePanelData
    {
        public ClientServicePanelViewStrategy viewStrategy;
        public int coinsRewardAmount;
        public int expRewardAmount;
        public Sprite facilitySprite;
        public Sprite facilitySymbolSprite;
        public ButtonUI2Data greenButtonData;
        public UnityEngine.Events.UnityAction onPointerDown;
        public UnityEngine.Events.UnityAction onPointerUp;
        public string requiredFacilityName;
        public ClientServicePanelSlotData[] requiredItemsSlotsData;
        public string serviceStateText;
        public int serviceTimePast;
        public int serviceTimeTotal;
        public ButtonUI2Data standardButtonData;
        /// <summary>
        /// Passed as the localization term by the locked strategy; this is the default when no key
        /// is given.
        /// </summary>
        public string lockedTextKey = "-";
        public ToolTipData toolTipData;
        public int unlockLevel;
    }
}
