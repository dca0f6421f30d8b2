/*
 * Applies LootboxSummaryScreenData to the summary screen. The ad button's old action is reset
 * before SetAdButton, which ignores null data. Both buttons are hidden after SetRewards and stay
 * hidden until the reveal sequence shows them.
 */
namespace MyBeautyFactory {
	public class LootboxSummaryScreenViewStrategy {
		public void SetView(LootboxSummaryScreenData data, LootboxSummaryScreenUI panel) {
			panel.SetRewardsTitle(data.rewardsTitle);
			panel.SetRewardsSubtitle(data.rewardsSubtitle);
			panel.SetRewardSubtitleActive(data.isRewardSubtitleActive);
			panel.SetCollectButton(data.collectButtonData);
			panel.GetAdButton().ResetOnClickAction();
			panel.SetAdButton(data.adButtonData);
			panel.SetRewards(data.rewardsData);
			panel.SetScreenButton(data.onScreenButtonClicked);
			panel.SetCollectButtonActive(false);
			panel.SetAdButtonActive(false);
		}
	}
}
