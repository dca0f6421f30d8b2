/*
 * Widgets of the land expansion popup: the expand and close buttons and the scroll panel listing
 * missing resources.
 */
using UnityEngine;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory {
    public class LandExpansionPopupUI : MonoBehaviour {
        [SerializeField]
        private ButtonUI expandButton;

        [SerializeField]
        private ButtonUI closeButton;

        [SerializeField]
        private StorageItemsScrollPanelManager storageItemsScrollPanelManager;

        public void SetCloseButton(UnityAction onClick) {
            closeButton.SetButton(onClick, null, null, null, true, false);
        }

        public void SetExpandButton(UnityAction onClick) {
            expandButton.SetButton(onClick, null, null, null, true, false);
        }

        public StorageItemsScrollPanelManager GetStorageItemsScrollPanelManager() {
            return storageItemsScrollPanelManager;
        }
    }
}
