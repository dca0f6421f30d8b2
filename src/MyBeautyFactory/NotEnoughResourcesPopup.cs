/*
 * Holds the inputs for a popup about missing resources and applies them to its view. The view
 * strategy reads the data's two callbacks and its price and passes them to the UI component, which
 * binds each one to its ButtonUI. The UI also exposes its scroll panel manager so callers can fill
 * it.
 */
using UnityEngine;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
    public class NotEnoughResourcesPopupData
    {
        public UnityAction onButtonBuy;
        public UnityAction onButtonClose;
        public int price;
    }

    public class NotEnoughResourcesPopupUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI buyButton;
        [SerializeField] private ButtonUI closeButton;
        [SerializeField] private StorageItemsScrollPanelManager storageItemsScrollPanelManager;

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetButton(onClick);
        }

        public void SetBuyButton(UnityAction onClick, int price)
        {
            // The price is turned into text with ToString, so a price of 250 becomes the label 250
            // on the buy button.
            buyButton.SetButton(onClick, price.ToString());
        }

        public StorageItemsScrollPanelManager GetStorageItemsScrollPanelManager()
        {
            return storageItemsScrollPanelManager;
        }
    }

    public class NotEnoughResourcesPopupViewStrategy
    {
        public void SetView(NotEnoughResourcesPopupData notEnoughResourcesPopupData, NotEnoughResourcesPopupUI notEnoughResourcesPopupUI)
        {
            notEnoughResourcesPopupUI.SetCloseButton(notEnoughResourcesPopupData.onButtonClose);
            notEnoughResourcesPopupUI.SetBuyButton(notEnoughResourcesPopupData.onButtonBuy, notEnoughResourcesPopupData.price);
        }
    }
}
