/*
 * A plain set of values that a view strategy applies to the storage screen. It holds two toggle
 * callbacks with their states, the button callbacks, the fill counts, the icon, and flags for
 * plant storage and upgrade bounce.
 */
namespace MyBeautyFactory {
    using UnityEngine;
    using UnityEngine.Events;

    public class StorageScreenData : MonoBehaviour {
        public UnityAction<bool> storage0ToggleAction;
        public UnityAction<bool> storage1ToggleAction;
        public bool isStorage0On;
        public bool isStorage1On;
        public UnityAction oncloseButtonClick;
        public UnityAction onUpgradeButtonClick;
        public int currentItemAmount;
        public int maxItemAmount;
        public Sprite storageIconSprite;
        public bool isPlantStorage = true;
        public bool isUpgradeAvailable = false;
    }
}
