/*
 * Carries what the storage-full popup shows: the storage kind, three button callbacks and the
 * strategy that applies them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MireTra
{
    public class StorageFullPopupData
    {
        public bool isProductStorage = true;

        public UnityAction onCloseButtonClick;
        public UnityAction onUpgradeButtonClick;
        public UnityAction onSellButtonClick;
        
        public StorageFullPopupViewStrategy viewStrategy;
    }
}
