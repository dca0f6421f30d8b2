/*
 * Plain data for the lootbox summary screen: title and subtitle text, two button configurations,
 * per-slot reward data and a screen click action. The title defaults to "-" and the subtitle to
 * empty.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class LootboxSummaryScreenData
    {
        #region Fields

        public LootboxSummaryScreenViewStrategy viewStrategy;
        public string rewardsTitle = "-";
        public string rewardsSubtitle = string.Empty;
        public bool isRewardSubtitleActive;
        public ButtonUI2Data collectButtonData;
        public ButtonUI2Data adButtonData;
        public LootboxRewardSlotData[] rewardsData;
        public UnityAction onScreenButtonClicked;

        #endregion
    }
}
