/*
 * Plain data for one reward slot; its strategy decides which fields reach the UI, e.g. rewardIcon,
 * isBonusGift and medicineRef are applied only by the item strategy.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class LootboxRewardSlotData
    {
        #region Fields

        public LootboxRewardSlotViewStrategy viewStrategy;
        public int amount;
        public Sprite rewardIcon;
        public int id;
        public GiftRewardType giftRewardType;
        public MedicineRef medicineRef;
        public UnityAction onPointerDown;
        public bool isBonusGift;

        #endregion
    }
}
