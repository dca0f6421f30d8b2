/*
 * Holds the values that the daily reward strategy copies into the popup. An amount below 1 hides
 * that reward's row.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class DailyRewardPopupData
    {
        public DailyRewardPopupViewStrategy viewStrategy;

        public UnityEngine.GameObject characterAvatar;

        public UnityAction onCollectClicked;

        public DailyRewardDayData[] daysData;

        public int diamondsAmount;

        public int coinsAmount;

        public Sprite rewardSprite;

        /// <summary>
        /// When false, an avatar that is already shown is kept instead of being replaced by a new
        /// one.
        /// </summary>
        public bool destroyAvatarAtInit = true;
    }
}
