/*
 * Values that UpgradePopupViewStrategy writes to the popup: the store kind, counts, capacities and
 * button callbacks.
 */
namespace MyBeautyFactory {
    using UnityEngine.Events;

    public class UpgradePopupData {
        public bool isItemStorage = true;
        public int currentAmount;
        public int currentCapacity;
        public UnityAction onButtonClose;
        public UnityAction onButtonUpgrade;
        public int upgradedCapacity;
    }
}
