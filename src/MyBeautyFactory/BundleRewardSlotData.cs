/*
 * Plain data for one bundle reward slot, read by BundleRewardSlotController.
 */
using UnityEngine;

namespace MyBeautyFactory {
    public class BundleRewardSlotData {
        public int amount;
        public bool isXVisible;
        public Sprite rewardIconSmallSprite;
        public Sprite rewardIconSprite;
    }
}
