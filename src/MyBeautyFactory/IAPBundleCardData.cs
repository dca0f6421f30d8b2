/*
 * Everything an IAP bundle card shows, plus the strategy that chooses which parts of
 * IAPBundleCardUI get filled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
    public class IAPBundleCardData {
        public Sprite deltaImageSprite;
        public Sprite headerBgSprite;
        public string headerText;
        public UnityAction onCardClicked;
        public string priceText;
        /// <summary>
        /// Read only by the local card view; IAPBundleCardUI.SetSlots ignores it when it has more
        /// entries than the card has slots.
        /// </summary>
        public BundleRewardSlotData[] rewardSlotsData;
        public IAPBundleCardViewStrategy viewStrategy;
    }
}
