using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    /// <summary>
    /// Plain holder with no checks; any field left null is passed to the view strategy as it
    /// stands.
    /// </summary>
    public class CustomerCardData
    {
        /// <summary>
        /// Layout &amp; data view strategy
        /// </summary>
        public CustomerCardViewStrategy viewStrategy;

        /// <summary>
        /// Customer information
        /// </summary>
        public GameObject customerAvatarPrefab;
        public CustomerAvatarData customerAvatarData;

        /// <summary>
        /// Card listeners
        /// </summary>
        public UnityAction onPreviousCustomerButtonClicked;
        /// <summary>
        /// Previous, next and close callbacks are invoked by the card UI only if assigned.
        /// </summary>
        public UnityAction onNextCustomerButtonClicked;
        public UnityAction onCloseButtonClicked;

        /// <summary>
        /// Touch down and up on the services name come as a pair, so set both or neither.
        /// </summary>
        public UnityAction onServicesNameTouchDown;
        public UnityAction onServicesNameTouchUp;

        /// <summary>
        /// Card action buttons
        /// </summary>
        public ButtonUI2Data discardButtonData;

        /// <summary>
        /// Icons
        /// </summary>
        public Sprite giftIconSprite;

        /// <summary>
        /// Card description 
        /// </summary>

        public string customerName;
        public string customerInfo;
        public List<ServiceBookmarkData> serviceBookmarkData;

        public ServiceInfoPanelData serviceInfoPanelData;

        /// <summary>
        /// Defaults to hidden, so a gift icon alone does not show the gift button.
        /// </summary>
        public bool isGiftButtonVisible = false;

        public ServicePackageTooltipData tooltipData;
    }
}
