/*
 * Carries everything a client card shows: name, info text, avatar, service counts, gift icon,
 * tooltip, discard button data and the callbacks fired by its buttons and services label, plus the
 * viewStrategy that moves these fields onto the card UI.
 */
using MyBeautyFactory;
namespace MireTra
{
    using UnityEngine;
    using UnityEngine.Events;

    public class ClientCardData
    {
        public string bundleName;
        public int currentServicesCount;
        public CustomerAvatarData customerAvatarData;
        public GameObject customerAvatarPrefab;
        public string customerInfo;
        public string customerName;
        public ButtonUI2Data discardButtonData;
        public Sprite giftIconSprite;
        public int maxServicesCount;
        public UnityAction onCloseButtonClicked;
        public UnityAction onNextCustomerButtonClicked;
        public UnityAction onPreviousCustomerButtonClicked;
        public UnityAction onServicesNameTouchDown;
        public UnityAction onServicesNameTouchUp;
        public ToolTipData toolTipData;
        public ClientCardViewStrategy viewStrategy;
    }
}
